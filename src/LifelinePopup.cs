/*
 * Asks whether to spend a lifeline once the game reaches GameState.LifeLine. Yes with lifelines
 * left closes the popup and calls GameScene.Instance.UseLifeline; with none it opens an IAPPopup
 * store on top and stays open. No and the close button share one handler that closes the popup and
 * calls GameScene.Instance.ContinueToGameOver. OnUpdate and both handlers go through Close, so the
 * popup hides whichever way it ends.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;

namespace Underline
{
	/// <summary>
	/// The last chance of a Classic or Time Attack game: use a lifeline
	/// (or buy some) and play on, or go on to the game over.
	/// </summary>
	public class LifelinePopup : Dialog
	{
		// Control declarations
		private Label messageLabel;
		private Button NoButton;
		private Button YesButton;
		private Button CloseBtn;
		private SoundPlayer sound;
		/// <summary>
		/// Set by the first Close, so Hide runs once. A button can close the popup and then
		/// OnUpdate sees the game state change; this flag stops the second call.
		/// </summary>
		private bool closed = false;

		public LifelinePopup()
			: base(null, null)
		{
			this.SetPosition(0.0f, 0.0f);
			this.SetSize(620.0f, 450.0f);
			this.Anchors = Anchors.None;

			sound = new Sound("/Application/assets/Sounds/button-click.wav").CreatePlayer();
			// The volume is read once here, so a later change to the settings does not reach this
			// popup's click.
			sound.Volume = Globals.gameSettings.SfxVolume;

			// Instantiate and initialize controls
			messageLabel = new Label();
			messageLabel.Name = "Label_1";
			messageLabel.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			messageLabel.Font = new UIFont("/Application/assets/OpenSans-Regular.ttf", 38, FontStyle.Regular);
			messageLabel.LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Word;
			messageLabel.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			// The count is written once at construction and is not refreshed after a purchase in
			// the store.
			messageLabel.Text = "Use a lifeline and play on?\nLifelines: " + Globals.gameSettings.Lifelines;
			messageLabel.PivotType = PivotType.MiddleCenter;
			// With the MiddleCenter pivot this is the label's centre: (310, 175) on the 620x450
			// dialog, 50 above its middle.
			messageLabel.SetPosition((Width / 2), (Height / 2) - 50);	
			messageLabel.SetSize(450.0f, 300.0f);
			messageLabel.Anchors = Anchors.None;
			messageLabel.Visible = true;
			
			// Positions are button centres because CreateButton sets a MiddleCenter pivot. For
			// example, No spans x 320.5 to 519.5 and Yes spans 102.5 to 301.5.
			NoButton = CreateButton("NoButton", "no", 420.0f, 334.0f, 199.0f, 65.0f);
			YesButton = CreateButton("YesButton", "yes", 202.0f, 334.0f, 199.0f, 65.0f);
			CloseBtn = CreateButton("CloseBtn", "close", 548.0f, 70.0f, 66.0f, 66.0f);
			
			BackgroundStyle = DialogBackgroundStyle.Custom;
			CustomBackgroundImage = new ImageAsset("/Application/assets/Popup/popup-blank.png");
			CustomBackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0);
			CustomBackgroundColor = new UIColor(0.0f, 0.0f, 0.0f, 0.0f);
			this.AddChildLast(messageLabel);
			this.AddChildLast(NoButton);
			this.AddChildLast(YesButton);
			this.AddChildLast(CloseBtn);
			YesButton.ButtonAction += HandleYesButtonButtonAction;
			NoButton.ButtonAction += HandleNoButtonButtonAction;
			// Closing counts as declining, so it leads to the game over as No does.
			CloseBtn.ButtonAction += HandleNoButtonButtonAction;
		}
		
		// a button of the popup's art, Popup/btn-popup-<image>-off.png and -on.png, centred at (x, y)
		private Button CreateButton(string name, string image, float x, float y, float width, float height)
		{
			Button button = new Button();
			button.Name = name;
			button.IconImage = null;
			button.Style = ButtonStyle.Custom;
			button.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/Popup/btn-popup-" + image + "-off.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/Popup/btn-popup-" + image + "-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			button.PivotType = PivotType.MiddleCenter;
			button.SetPosition(x, y);
			button.SetSize(width, height);
			button.Anchors = Anchors.None;
			button.Visible = true;
			return button;
		}
		
		// a lifeline bought in the store is used at once: the game goes on without this popup
		protected override void OnUpdate(float elapsedTime)
		{
			base.OnUpdate(elapsedTime);
			
			if (GameScene.Instance.gameState != GameState.LifeLine) {
				Close();
			}
		}
		
		private void Close()
		{
			if (!closed) {
				closed = true;
				Hide();
			}
		}
		
		private void HandleNoButtonButtonAction(object sender, TouchEventArgs e)
		{
			sound.Play();
			Close();
			GameScene.Instance.ContinueToGameOver();
		}
		
		private void HandleYesButtonButtonAction(object sender, TouchEventArgs e)
		{
			sound.Play();

			// With no lifelines the popup stays open under the store. It is closed later by
			// OnUpdate if the game state leaves LifeLine.
			if (Globals.gameSettings.Lifelines > 0) {
				Close();
				GameScene.Instance.UseLifeline();
			} else {
				// Each tap made while no lifelines are left builds and shows another IAPPopup.
				Dialog store = new IAPPopup(IAPType.Lifeline);
				store.ShowEffect = new SlideInEffect(store, 400.0f, FourWayDirection.Down, SlideInEffectInterpolator.Elastic);
				store.HideEffect = new TiltDropEffect();
				store.Show();
			}
		}
	}
}
