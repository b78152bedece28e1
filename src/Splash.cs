/*
 * Shows a splash scene with a plain full-screen background and a centred logo. About three seconds
 * after the scene's first update, it swaps to a new MainMenu through UISystem.SetScene. The
 * constructor adds both images to the root widget and passes each root child to
 * Utilities.ResizeUI. The three-second timer is started by OnUpdate rather than by the
 * constructor.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;

namespace Underline
{
	class SplashScene : Scene
	{		
		ImageBox bgd;
		ImageBox logo;
		DateTime startTime;
		bool firstUpdate;
		
		public SplashScene ()
		{
			InitializeWidget();
			
			bgd = new ImageBox();
			bgd.Name = "Background";
			bgd.Image = new ImageAsset("/Application/assets/UI/bg-blank.png");
			bgd.SetPosition(0,0);
			bgd.SetSize(960,544);
			bgd.Anchors = Anchors.None;
			bgd.Visible = true;
			
			logo = new ImageBox();
			logo.Name = "Logo";
			logo.Image = new ImageAsset("/Application/assets/syratra.png");
			logo.PivotType = PivotType.MiddleCenter;
			// With a MiddleCenter pivot, (480,272) is the centre of the 960x544 design area, so
			// the 696x276 logo spans x 132 to 828.
			logo.SetPosition(480,272);
			logo.SetSize(696,276);
			logo.Anchors = Anchors.None;
			logo.Visible = true;
			
			this.RootWidget.AddChildLast(bgd);
			this.RootWidget.AddChildLast(logo);
			
			// Runs after both images are added, so each of them goes through Utilities.ResizeUI.
			foreach(Widget wdg in this.RootWidget.Children) {
				Utilities.ResizeUI(wdg);
			}

			firstUpdate = true;
		}
		
		private void InitializeWidget ( )
		{
			this.InitializeWidget ( LayoutOrientation.Horizontal );
		}
		
		protected override void OnUpdate (float elapsedTime)
		{
			base.OnUpdate (elapsedTime);
			
			if(firstUpdate)
			{
				// Starting the clock on the first frame keeps any delay between construction and
				// display from shortening the splash.
				startTime = DateTime.Now;
				firstUpdate = false;
			}
			
			// The check uses the Seconds component of the TimeSpan rather than TotalSeconds.
			// Because that value reaches 3 before it can wrap at 60, it still fires once three
			// seconds have passed.
			if((DateTime.Now - startTime).Seconds >= 3)
			{
				MainMenu mainMenu = new MainMenu();
				UISystem.SetScene(mainMenu);
			}
		}

		private void InitializeWidget ( LayoutOrientation orientation )
		{
			this.SetWidgetLayout ( orientation );
			UpdateLanguage();
		}
		
		LayoutOrientation _currentLayoutOrientation = LayoutOrientation.Horizontal;
		
		public void SetWidgetLayout ( LayoutOrientation orientation )
		{
			// The Vertical layout swaps the design dimensions to 544x960, and every other
			// orientation uses 960x544.
			switch(orientation){
				case LayoutOrientation.Vertical:
					this.DesignWidth = 544.0f;
					this.DesignHeight = 960.0f;
					break;
				default:
					this.DesignWidth = 960.0f;
					this.DesignHeight = 544.0f;
					break;
			}
			_currentLayoutOrientation = orientation;
		}

		public void UpdateLanguage ( )
		{

		}

		private void onShowing ( object sender, EventArgs e )
		{
			switch(_currentLayoutOrientation){
				case LayoutOrientation.Vertical:
					break;
				case LayoutOrientation.Horizontal:
					break;
			}
		}

		private void onShown ( object sender, EventArgs e )
		{
			switch(_currentLayoutOrientation){
				case LayoutOrientation.Vertical:
					break;
				case LayoutOrientation.Horizontal:
					break;
			}
		}
		
	}
}
