/*
 * Builds the scene's background and sets the design canvas for a given orientation. The
 * parameterless initializer picks horizontal, creates the background image, adds it to the root
 * widget, then applies the layout. Applying the layout records the orientation that the show
 * handlers switch on.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Audio;

namespace Underline
{
	public partial class Options : Scene
	{
		private ImageBox Bgd;
		
		private LayoutOrientation _currentLayoutOrientation;
		
		private void InitializeWidget()
		{
			InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		private void InitializeWidget(LayoutOrientation orientation)
		{
			// Create all widgets
			this.Bgd = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.Bgd.Name = "Bgd";
			this.Bgd.Image = new ImageAsset("/Application/assets/UI/Options/bg-options.png");

			RootWidget.AddChildLast(this.Bgd);

			// The background must already be created here, since both layout branches set its
			// position and size.
			SetWidgetLayout(orientation);
			
			UpdateLanguage();
		}
		
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch(orientation)
			{
				case LayoutOrientation.Vertical:
					this.DesignWidth = 544;
					this.DesignHeight = 960;

					this.Bgd.SetPosition(353, 148);
					this.Bgd.SetSize(200, 200);
					this.Bgd.Anchors = Anchors.None;
					this.Bgd.Visible = true;
					break;

				// Every orientation other than vertical, horizontal included, gets a 960x544
				// canvas with the background covering all of it.
				default:
					this.DesignWidth = 960;
					this.DesignHeight = 544;

					this.Bgd.SetPosition(0, 0);
					this.Bgd.SetSize(960, 544);
					this.Bgd.Anchors = Anchors.None;
					this.Bgd.Visible = true;
					break;
			}

			// Stored last, so it only changes once the widget geometry has been applied.
			_currentLayoutOrientation = orientation;
		}

		public void UpdateLanguage()
		{
		}

		void onShowing(object sender, EventArgs e)
		{
			switch(_currentLayoutOrientation)
			{
				case LayoutOrientation.Vertical:
					break;

				default:
					break;
			}
		}

		void onShown(object sender, EventArgs e)
		{
			switch(_currentLayoutOrientation)
			{
				case LayoutOrientation.Vertical:
					break;

				default:
					break;
			}
		}
	}
}
