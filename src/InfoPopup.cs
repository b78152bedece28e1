/*
 * Builds a confirmation dialog with the PlayStation Mobile UI toolkit: a centred, word-wrapped
 * message, Yes and No buttons and a close button, all on a fixed 620 by 450 panel. The constructor
 * first sizes the dialog through InitializeWidget, then creates and places the child controls, so
 * positions derived from Width and Height use that size. Every button plays one shared click sound
 * and hides the dialog, and only Yes then calls the caller's optional handler. The close button
 * stays visible even when displayButtons is false, so the popup can always be dismissed.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.HighLevel.UI;

namespace Underline
{
	/// <summary>
	/// An Info popup that confirms an action
	/// </summary>
	public class InfoPopup : Dialog
	{
		// Control declarations
		private Label messageLabel;
		private Button NoButton;
		private Button YesButton;
		private Button CloseBtn;
		private SoundPlayer sound;

		/// <summary>
		/// Holds the optional handler passed to the constructor, which may be null; only the Yes
		/// path reads it.
		/// </summary>
		private event EventHandler<TouchEventArgs> actionToCall;
		
		/// <summary>
		/// Records the orientation last given to SetWidgetLayout, which onShowing and onShown
		/// switch on.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;

		public InfoPopup(string message, bool displayButtons, EventHandler<TouchEventArgs> action = null)
			: base(null, null)
		{
			// Must run before the layout code below, because the label position reads Width and
			// Height; with the 620 by 450 size this gives a label centre of (310, 175) when
			// buttons are shown and (310, 225) when they are not.
			InitializeWidget();

			sound = new Sound("/Application/assets/Sounds/button-click.wav").CreatePlayer();
			// The volume is read once here, so a later change to the setting does not reach a
			// popup that already exists.
			sound.Volume = Globals.gameSettings.SfxVolume;

			actionToCall = action;
						
			// Instantiate and initialize controls
			messageLabel = new Label();
			messageLabel.Name = "Label_1";
			
			NoButton = new Button();
			NoButton.Name = "NoButton";

			YesButton = new Button();
			YesButton.Name = "YesButton";

			CloseBtn = new Button();
			CloseBtn.Name = "CloseBtn";

			messageLabel.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			messageLabel.Font = new UIFont("/Application/assets/OpenSans-Regular.ttf", 38, FontStyle.Regular);
			messageLabel.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Word;
			messageLabel.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			messageLabel.Text = message;

			NoButton.IconImage = null;
			NoButton.Style = ButtonStyle.Custom;
			NoButton.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/Popup/btn-popup-no-off.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/Popup/btn-popup-no-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
	
			YesButton.IconImage = null;
			YesButton.Style = ButtonStyle.Custom;
			YesButton.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/Popup/btn-popup-yes-off.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/Popup/btn-popup-yes-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
	
			CloseBtn.IconImage = null;
			CloseBtn.Style = ButtonStyle.Custom;
			CloseBtn.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/Popup/btn-popup-close-off.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/Popup/btn-popup-close-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			
			BackgroundStyle = DialogBackgroundStyle.Custom;
			CustomBackgroundImage = new ImageAsset("/Application/assets/Popup/popup-blank.png");
			CustomBackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0);
			// A fully transparent colour, so only the background image is drawn.
			CustomBackgroundColor = new UIColor(0.0f, 0.0f, 0.0f, 0.0f);
			this.AddChildLast(messageLabel);
			this.AddChildLast(NoButton);
			this.AddChildLast(YesButton);
			this.AddChildLast(CloseBtn);
			ShowEffect = new SlideInEffect()
			{
				MoveDirection = FourWayDirection.Left,
			};
			HideEffect = new TiltDropEffect();
			messageLabel.PivotType = PivotType.MiddleCenter;
			// With buttons shown, the label is raised 50 units to leave room for the button row
			// centred at y 334.
			if (displayButtons == true) {
				messageLabel.SetPosition((Width / 2), (Height / 2) - 50);	
			} else {
				messageLabel.SetPosition((Width / 2), (Height / 2));
			}
			messageLabel.SetSize(450.0f, 300.0f);
			messageLabel.Anchors = Anchors.None;
			messageLabel.Visible = true;
			NoButton.PivotType = PivotType.MiddleCenter;
			// With a middle-centre pivot these are centre points: Yes at x 202 and No at x 420,
			// each 199 wide, span 102.5 to 301.5 and 320.5 to 519.5, which leaves a 19-unit gap
			// between them.
			NoButton.SetPosition(420.0f, 334.0f);
			NoButton.SetSize(199.0f, 65.0f);
			NoButton.Anchors = Anchors.None;
			NoButton.Visible = displayButtons;
			YesButton.PivotType = PivotType.MiddleCenter;
			YesButton.SetPosition(202.0f, 334.0f);
			YesButton.SetSize(199.0f, 65.0f);
			YesButton.Anchors = Anchors.None;
			YesButton.Visible = displayButtons;
			CloseBtn.PivotType = PivotType.MiddleCenter;
			CloseBtn.SetPosition(548.0f, 70.0f);
			CloseBtn.SetSize(66.0f, 66.0f);
			CloseBtn.Anchors = Anchors.None;
			CloseBtn.Visible = true;
			YesButton.ButtonAction += HandleYesButtonButtonAction;
			NoButton.ButtonAction += HandleNoButtonButtonAction;
			// Close reuses the No handler, so closing dismisses the dialog without running the
			// action.
			CloseBtn.ButtonAction += HandleNoButtonButtonAction;
		}
		
		private void HandleNoButtonButtonAction(object sender, TouchEventArgs e)
		{
			sound.Play();
			Hide();
		}
		
		private void HandleYesButtonButtonAction(object sender, TouchEventArgs e)
		{
			sound.Play();

			// The dialog is hidden before the action runs, and the action receives the Yes button
			// as sender along with the original touch arguments.
			Hide();
			if (actionToCall != null) {
			    actionToCall(sender,e);
			}
		}
		
		private void InitializeWidget()
		{
			InitializeWidget(LayoutOrientation.Horizontal);
		}

		private void InitializeWidget(LayoutOrientation orientation)
		{
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}
		
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			// Only non-vertical orientations set the geometry; Vertical leaves the position and
			// size unchanged, but the orientation is still recorded below.
			switch (orientation) {
			case LayoutOrientation.Vertical:
				break;
			default:
				this.SetPosition(0.0f, 0.0f);
				this.SetSize(620.0f, 450.0f);
				this.Anchors = Anchors.None;
				break;
			}

			_currentLayoutOrientation = orientation;
		}
		
		/// <summary>
		/// Updates the language.
		/// </summary>
		public void UpdateLanguage()
		{
		}

		private void onShowing(object sender, EventArgs e)
		{
			switch (_currentLayoutOrientation) {
			case LayoutOrientation.Vertical:
				break;
			default:
				break;	
			}
		}

		private void onShown(object sender, EventArgs e)
		{
			switch (_currentLayoutOrientation) {
			case LayoutOrientation.Vertical:
				break;
			default:
				break;		
			}
		}
	}
}
