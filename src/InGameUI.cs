/*
 * Builds and runs the in-game overlay scene. It has a word strip with reset and submit buttons and
 * red/green result backgrounds, three weapon slots, pause and options buttons, and notification
 * images. The constructor creates every widget hidden or disabled where needed, then scales each
 * one through Utilities.ResizeUI. A static Instance lets other code reach the scene.
 * InitialiseButtons must run after Globals.gameSettings.BonusTypes is filled so each slot gets its
 * image, and EnableWeapons(true) is what makes the slots pressable. Button handlers do little
 * themselves: they hide or reset widgets and forward the action to GameScene.Instance.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;

namespace Underline
{
	/// <summary>
	/// Scene holding the HUD widgets, with a single shared instance that is set whenever one is
	/// constructed.
	/// </summary>
	public class InGameUI : Scene
	{
		/// <summary>
		/// Weapon slots 0, 1 and 2 map to Globals.gameSettings.BonusTypes[0..2] in every handler
		/// and setter below.
		/// </summary>
		private Button Weapon1Btn, Weapon2Btn, Weapon3Btn;
		/// <summary>
		/// Last orientation passed to SetWidgetLayout; the onShowing and onShown switches read it.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;
		/// <summary>
		/// Overwritten by each constructor call, so it always points at the most recently built
		/// InGameUI.
		/// </summary>
		public static InGameUI Instance;
		/// <summary>
		/// Image sets for the weapon slot buttons; they stay null until InitialiseButtons creates
		/// them, and GetBonusMenuItem hands these same objects to the buttons.
		/// </summary>
		public CustomButtonImageSettings vowelBlastSettings, shuffleSettings, freezeSettings, anythingGoesSettings, lineClearSettings;
		public Button submitButton, resetButton;
		/// <summary>
		/// All three backgrounds share the same centre (768, 303) and size 332x60, so the
		/// ShowRed/ShowGreen calls swap what appears behind wordLabel.
		/// </summary>
		public ImageBox anythingGoesBgdRed, anythingGoesBgdGreen, anythingGoesBgdNormal;
		public Label wordLabel;
		public Button pauseButton, optionsButton;
		public bool touchReceived;
		/// <summary>
		/// These three images share one centre (772, 391) and size 323x99, which is the same centre
		/// as Weapon2Btn, so they cover the weapon row when shown.
		/// </summary>
		public ImageBox anythingGoesInfo, p2pPlayer1, p2pPlayer2;
		
		#region Layout
		private void InitializeWidget()
		{
			InitializeWidget(LayoutOrientation.Horizontal);
		}

		private void InitializeWidget(LayoutOrientation orientation)
		{
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}
		
		/// <summary>
		/// Sets the design resolution the UI coordinates are laid out against: 544x960 for
		/// Vertical, and 960x544 for Horizontal or any other value. All hard-coded positions below
		/// assume the 960x544 case, which is what the constructor picks.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch( orientation ) 
			{
			case LayoutOrientation.Vertical:
				DesignWidth = 544f;
				DesignHeight = 960f;
				break;
			default: 
				DesignWidth = 960f;
				DesignHeight = 544f;
				break;
			}
			this._currentLayoutOrientation = orientation;
		}
		public void UpdateLanguage()
		{
		}

		/// <summary>
		/// The switch has only a default branch, so nothing happens here for any orientation.
		/// </summary>
		private void onShowing( object sender, EventArgs e )
		{
			switch( this._currentLayoutOrientation ) 
			{
			default:
				break;
			}
		}

		private void onShown( object sender, EventArgs e )
		{
			switch( this._currentLayoutOrientation ) 
			{
			default:
				break;
			}
		}
		#endregion

		/// <summary>
		/// Each widget is built and configured first, and RootWidget.AddChildLast is called later.
		/// Instance is assigned first so handlers and other code can reach this scene as soon as
		/// construction starts.
		/// </summary>
		public InGameUI()
		{
			Instance = this;
			#region Widget Initialization
			InitializeWidget();
			// Starts false on every new scene.
			touchReceived = false;
			this.submitButton = new Button();
			this.submitButton.Name = "SubmitBtn";
			this.submitButton.IconImage = null;
			this.submitButton.Style = ButtonStyle.Custom;
			// Normal and pressed images differ so the tick shows press feedback; there is no
			// disabled image because the button is hidden whenever it is disabled.
			this.submitButton.CustomImage = new CustomButtonImageSettings {
				BackgroundNormalImage = new ImageAsset("Application/assets/UI/WordRack/anythinggoes-tick-off.png"),
				BackgroundPressedImage = new ImageAsset("Application/assets/UI/WordRack/anythinggoes-tick-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			this.submitButton.PivotType = PivotType.MiddleCenter;
			this.submitButton.SetPosition(895.0f, 303.0f);
			this.submitButton.SetSize(58.0f, 48.0f);
			this.submitButton.Anchors = Anchors.None;
			// Submit starts hidden and disabled; ShowSubmitButton(true) is the only method here
			// that brings it back.
			this.submitButton.Visible = false;
			this.submitButton.Enabled = false;

			this.resetButton = new Button();
			this.resetButton.Name = "ResetBtn";
			this.resetButton.IconImage = null;
			this.resetButton.Style = ButtonStyle.Custom;
			this.resetButton.CustomImage = new CustomButtonImageSettings {
				BackgroundNormalImage = new ImageAsset("Application/assets/UI/WordRack/anythinggoes-cross-off.png"),
				BackgroundPressedImage = new ImageAsset("Application/assets/UI/WordRack/anythinggoes-cross-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			this.resetButton.PivotType = PivotType.MiddleCenter;
			// X = 641 and the submit button's X = 895 both fall inside the word strip, which is
			// centred at 768 with width 332 and so spans 602 to 934. The two buttons therefore sit
			// over its left and right ends.
			this.resetButton.SetPosition(641.0f, 303.0f);
			this.resetButton.SetSize(58.0f, 48.0f);
			this.resetButton.Anchors = Anchors.None;
			this.resetButton.Visible = false;
			this.resetButton.Enabled = false;
			// Gives this button hit-test priority, relevant because it lies on top of the word
			// strip and label.
			this.resetButton.PriorityHit = true;

			this.anythingGoesBgdRed = new ImageBox();
			this.anythingGoesBgdRed.Name = "AnythingGoesRed";
			this.anythingGoesBgdGreen = new ImageBox();
			this.anythingGoesBgdGreen.Name = "AnythingGoesGreen";
			this.anythingGoesBgdNormal = new ImageBox();
			this.anythingGoesBgdNormal.Name = "AnythingGoesNormal";
			// Normal, red and green backgrounds differ only in image; all start hidden.
			this.anythingGoesBgdNormal.Image = new ImageAsset( "Application/assets/UI/WordRack/word.png" );
			this.anythingGoesBgdNormal.PivotType = PivotType.MiddleCenter;
			this.anythingGoesBgdNormal.SetPosition(768.0f, 303.0f);
			this.anythingGoesBgdNormal.SetSize(332.0f, 60.0f);
			this.anythingGoesBgdNormal.Anchors = Anchors.None;
			this.anythingGoesBgdNormal.Visible = false;
			this.anythingGoesBgdRed.Image = new ImageAsset( "Application/assets/UI/WordRack/word-no.png" );
			this.anythingGoesBgdRed.PivotType = PivotType.MiddleCenter;
			this.anythingGoesBgdRed.SetPosition(768.0f, 303.0f);
			this.anythingGoesBgdRed.SetSize(332.0f, 60.0f);
			this.anythingGoesBgdRed.Anchors = Anchors.None;
			this.anythingGoesBgdRed.Visible = false;
			this.anythingGoesBgdGreen.Image = new ImageAsset( "Application/assets/UI/WordRack/word-yes.png" );
			this.anythingGoesBgdGreen.PivotType = PivotType.MiddleCenter;
			this.anythingGoesBgdGreen.SetPosition(768.0f, 303.0f);
			this.anythingGoesBgdGreen.SetSize(332.0f, 60.0f);
			this.anythingGoesBgdGreen.Anchors = Anchors.None;
			this.anythingGoesBgdGreen.Visible = false;

			this.anythingGoesInfo = new ImageBox();
			this.anythingGoesInfo.Name = "AnythingGoesInfo";
			this.anythingGoesInfo.Image = new ImageAsset( "Application/assets/UI/InGame/anythinggoes-notification.png" );
			this.anythingGoesInfo.PivotType = PivotType.MiddleCenter;
			this.anythingGoesInfo.SetPosition(772.0f, 391.0f);
			this.anythingGoesInfo.SetSize(323.0f, 99.0f);
			this.anythingGoesInfo.Anchors = Anchors.None;
			// Shown by UseWeapon for the anything-goes bonus and hidden again by the submit
			// handler.
			this.anythingGoesInfo.Visible = false;

			this.p2pPlayer1 = new ImageBox();
			this.p2pPlayer1.Name = "p2pPlayer1";
			this.p2pPlayer1.Image = new ImageAsset( "Application/assets/UI/InGame/passtoplay-player1.png" );
			this.p2pPlayer1.PivotType = PivotType.MiddleCenter;
			this.p2pPlayer1.SetPosition(772.0f, 391.0f);
			this.p2pPlayer1.SetSize(323.0f, 99.0f);
			this.p2pPlayer1.Anchors = Anchors.None;
			this.p2pPlayer1.Visible = false;

			this.p2pPlayer2 = new ImageBox();
			this.p2pPlayer2.Name = "p2pPlayer2";
			this.p2pPlayer2.Image = new ImageAsset( "Application/assets/UI/InGame/passtoplay-player2.png" );
			this.p2pPlayer2.PivotType = PivotType.MiddleCenter;
			this.p2pPlayer2.SetPosition(772.0f, 391.0f);
			this.p2pPlayer2.SetSize(323.0f, 99.0f);
			this.p2pPlayer2.Anchors = Anchors.None;
			this.p2pPlayer2.Visible = false;
			
			this.wordLabel = new Label();
			this.wordLabel.Name = "wordLabel";
			this.wordLabel.PivotType = PivotType.MiddleCenter;
			this.wordLabel.SetPosition(768.0f, 303.0f);
			this.wordLabel.SetSize(332.0f, 60.0f);
			this.wordLabel.Anchors = Anchors.None;
			// The label is the only word-strip widget visible from the start, but with empty text
			// and a fully transparent background it shows nothing until text is set.
			this.wordLabel.Visible = true;
			this.wordLabel.Font = new UIFont("/Application/assets/OpenSans-Regular.ttf", 32, FontStyle.Regular);
			this.wordLabel.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			this.wordLabel.BackgroundColor = new UIColor(1.0f, 1.0f, 1.0f, 0.0f);
			this.wordLabel.HorizontalAlignment = HorizontalAlignment.Center;
			this.wordLabel.Text = "";
			// Backgrounds are added before wordLabel so the label comes later in the child list
			// and sits above them.
			this.RootWidget.AddChildLast(this.anythingGoesBgdNormal);
			this.RootWidget.AddChildLast(this.anythingGoesBgdRed);
			this.RootWidget.AddChildLast(this.anythingGoesBgdGreen);
			this.RootWidget.AddChildLast(this.wordLabel);

            // Weapon Buttons
            this.Weapon1Btn = new Sce.PlayStation.HighLevel.UI.Button();
            this.Weapon2Btn = new Sce.PlayStation.HighLevel.UI.Button();
            this.Weapon3Btn = new Sce.PlayStation.HighLevel.UI.Button();
            // 
            // Weapon1Btn
            // 
            this.Weapon1Btn.IconImage = null;
            this.Weapon1Btn.Name = "Weapon1Btn";
            this.Weapon1Btn.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
            // Slot images start null; InitialiseButtons later replaces them with the image set of
            // the bonus held in each slot.
            this.Weapon1Btn.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings {
				BackgroundNormalImage = null,
				BackgroundPressedImage = null,
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
            this.Weapon1Btn.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
            // Slot centres are 660, 772 and 884, spaced 112 apart with 83-wide buttons, so
            // neighbours have a 29-pixel gap.
            this.Weapon1Btn.SetPosition(660.0f, 392.0f);
            this.Weapon1Btn.SetSize(83.0f, 83.0f);
            this.Weapon1Btn.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
            this.Weapon1Btn.Visible = true;
            // 
            // Weapon2Btn
            // 
            this.Weapon2Btn.IconImage = null;
            this.Weapon2Btn.Name = "Weapon2Btn";
            this.Weapon2Btn.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
            this.Weapon2Btn.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings {
				BackgroundNormalImage = null,
				BackgroundPressedImage = null,
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
            this.Weapon2Btn.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
            this.Weapon2Btn.SetPosition(772.0f, 391.0f);
            this.Weapon2Btn.SetSize(83.0f, 83.0f);
            this.Weapon2Btn.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
            this.Weapon2Btn.Visible = true;
            // 
            // Weapon3Btn
            // 
            this.Weapon3Btn.IconImage = null;
            this.Weapon3Btn.Name = "Weapon3Btn";
            this.Weapon3Btn.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
            this.Weapon3Btn.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings {
				BackgroundNormalImage = null,
				BackgroundPressedImage = null,
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
            this.Weapon3Btn.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
            this.Weapon3Btn.SetPosition(884.0f, 391.0f);
            this.Weapon3Btn.SetSize(83.0f, 83.0f);
            this.Weapon3Btn.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
            this.Weapon3Btn.Visible = true;
            // All three slots share one pattern: fire the bonus, clear the slot, hide the button.
            this.Weapon1Btn.ButtonAction += this.HandleWeapon1BtnButtonAction;
            this.Weapon2Btn.ButtonAction += this.HandleWeapon2BtnButtonAction;
            this.Weapon3Btn.ButtonAction += this.HandleWeapon3BtnButtonAction;
            // Slots are visible but not pressable until EnableWeapons(true) is called.
            EnableWeapons(false);

			this.pauseButton = new Button();
			this.pauseButton.Name = "PauseBtn";
			this.pauseButton.IconImage = null;
			this.pauseButton.Style = ButtonStyle.Custom;
			this.pauseButton.CustomImage = new CustomButtonImageSettings {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/InGame/btn-pause-off.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/InGame/btn-pause-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			this.pauseButton.PivotType = PivotType.MiddleCenter;
			// With width 159, pause spans 769.5 to 928.5 and options (centre 687) spans 607.5 to
			// 766.5, leaving a 3-pixel gap.
			this.pauseButton.SetPosition(849.0f, 484.0f);
			this.pauseButton.SetSize(159.0f, 52.0f);
			this.pauseButton.Anchors = Anchors.None;
			this.pauseButton.Visible = true;
			this.pauseButton.Enabled = true;

			this.optionsButton = new Button();
			this.optionsButton.Name = "PauseBtn";
			this.optionsButton.IconImage = null;
			this.optionsButton.Style = ButtonStyle.Custom;
			this.optionsButton.CustomImage = new CustomButtonImageSettings {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/InGame/btn-options-off.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/InGame/btn-options-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			this.optionsButton.PivotType = PivotType.MiddleCenter;
			this.optionsButton.SetPosition(687f, 484f);
			this.optionsButton.SetSize(159.0f, 52.0f);
			this.optionsButton.Anchors = Anchors.None;
			this.optionsButton.Visible = true;
			this.optionsButton.Enabled = true;

			this.submitButton.ButtonAction += this.HandleSubmitButtonButtonAction;
			this.resetButton.ButtonAction += this.HandleResetButtonButtonAction;
			this.pauseButton.ButtonAction += this.HandlePauseButtonButtonAction;
			this.optionsButton.ButtonAction += this.HandleOptionsButtonButtonAction;
			this.RootWidget.AddChildLast(this.submitButton);
			this.RootWidget.AddChildLast(this.resetButton);
			this.RootWidget.AddChildLast(this.pauseButton);
			this.RootWidget.AddChildLast (this.optionsButton);
			this.RootWidget.AddChildLast(this.Weapon1Btn);
			this.RootWidget.AddChildLast(this.Weapon2Btn);
			this.RootWidget.AddChildLast(this.Weapon3Btn);
			// The notification images are added after the weapon buttons, so they come later in
			// the child order than the buttons they overlap.
			this.RootWidget.AddChildLast(this.anythingGoesInfo);
			this.RootWidget.AddChildLast(this.p2pPlayer1);
			this.RootWidget.AddChildLast(this.p2pPlayer2);
			#endregion
			// Runs last so every widget added above is passed through ResizeUI. This covers only
			// direct children of RootWidget; anything added after construction is not resized
			// here.
			foreach( Widget child in this.RootWidget.Children )
			{
				Utilities.ResizeUI(child);
			}
		}

        #region Event Handlers

		/// <summary>
		/// Opens the options scene and freezes gameplay in the same way the pause handler does.
		/// </summary>
		void HandleOptionsButtonButtonAction (object sender, TouchEventArgs e)
		{
			UISystem.SetScene(new Options(true));
			GameScene.Instance.PauseSchedulerAndActions();
			// prevGameState must be copied before gameState is overwritten, or the state to return
			// to would be lost as Paused.
			GameScene.Instance.prevGameState = GameScene.Instance.gameState;
			GameScene.Instance.gameState = GameState.Paused;
			GameScene.Instance.bgmPlayer.Pause();
			// Repeats until GetActionByTag returns null, so every action carrying tag 9999 is
			// stopped, not only the first one found.
			while (GameScene.Instance.GetActionByTag (9999) != null) {
				GameScene.Instance.StopActionByTag (9999);
			}
			
		}

        /// <summary>
        /// The slot's bonus is read and used before it is set to kNone. Reversing the two lines
        /// would fire kNone, which UseWeapon ignores.
        /// </summary>
        private void HandleWeapon1BtnButtonAction(object sender, TouchEventArgs e)
        {
			UseWeapon(Globals.gameSettings.BonusTypes[0]);
			Globals.gameSettings.BonusTypes[0] = BonusType.kNone;
			this.Weapon1Btn.Enabled = false;
			// Disabled and hidden together so a used slot cannot be pressed again. A later
			// EnableWeapons(true) changes only Enabled, not visibility.
			this.Weapon1Btn.Visible = false;
        }
		
        private void HandleWeapon2BtnButtonAction(object sender, TouchEventArgs e)
        {
			UseWeapon(Globals.gameSettings.BonusTypes[1]);
			Globals.gameSettings.BonusTypes[1] = BonusType.kNone;
			this.Weapon2Btn.Enabled = false;
			this.Weapon2Btn.Visible = false;
        }
		
        private void HandleWeapon3BtnButtonAction(object sender, TouchEventArgs e)
        {
			UseWeapon(Globals.gameSettings.BonusTypes[2]);
			Globals.gameSettings.BonusTypes[2] = BonusType.kNone;
			this.Weapon3Btn.Enabled = false;
			this.Weapon3Btn.Visible = false;
        }
		
		/// <summary>
		/// Same freeze sequence as the options handler, but it switches to PauseScene instead.
		/// </summary>
		void HandlePauseButtonButtonAction (object sender, TouchEventArgs e)
		{
			UISystem.SetScene(new PauseScene());
			GameScene.Instance.PauseSchedulerAndActions();
			GameScene.Instance.prevGameState = GameScene.Instance.gameState;
			GameScene.Instance.gameState = GameState.Paused;
			GameScene.Instance.bgmPlayer.Pause();
			while (GameScene.Instance.GetActionByTag (9999) != null) {
				GameScene.Instance.StopActionByTag (9999);
			}
		}

		/// <summary>
		/// Unlike submit, reset also clears the label text before telling GameScene to discard the
		/// typed word.
		/// </summary>
		void HandleResetButtonButtonAction (object sender, TouchEventArgs e)
		{
			this.wordLabel.Text = "";
			ShowResetButton(false);
			ShowSubmitButton(false);
			ShowGreenBackground(false);
			ShowRedBackground(false);
			GameScene.Instance.ResetAnythingGoesWord();
		}

		/// <summary>
		/// Hides the strip controls, then lets GameScene process the word, then removes the
		/// anything-goes notification. The word text itself is left in wordLabel.
		/// </summary>
		void HandleSubmitButtonButtonAction (object sender, TouchEventArgs e)
		{
			ShowResetButton(false);
			ShowSubmitButton(false);
			ShowGreenBackground(false);
			ShowRedBackground(false);
			GameScene.Instance.SubmitAnythingGoesWord();
			this.anythingGoesInfo.Visible = false;
		}


		#endregion

		#region Helper Methods
		public void ShowRedBackground( bool display )
		{
			this.anythingGoesBgdRed.Visible = display;
		}

		public void ShowGreenBackground( bool display )
		{
			this.anythingGoesBgdGreen.Visible = display;
		}

		/// <summary>
		/// Enabled and Visible always move together, so the submit button is never visible but
		/// unpressable, or pressable while hidden.
		/// </summary>
		public void ShowSubmitButton( bool display )
		{
			this.submitButton.Enabled = display;	
			this.submitButton.Visible = display;
		}
		
		public void ShowResetButton( bool display )
		{
			this.resetButton.Enabled = display;
			this.resetButton.Visible = display;
		}

		/// <summary>
		/// Changes only Enabled. Slots emptied via SetButtonNType or a weapon handler stay hidden
		/// even when flag is true.
		/// </summary>
		public void EnableWeapons(bool flag){
			this.Weapon1Btn.Enabled = flag;
			this.Weapon2Btn.Enabled = flag;
			this.Weapon3Btn.Enabled = flag;
		}

		/// <summary>
		/// Builds the five image sets first, because SetButtonNType looks them up through
		/// GetBonusMenuItem. Calling the setters earlier would assign the still-null fields. The
		/// disabled image repeats the normal one, so a disabled slot looks unpressed rather than
		/// greyed.
		/// </summary>
		public void InitialiseButtons()
		{
			this.vowelBlastSettings = new CustomButtonImageSettings(){
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-vowelblast.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-vowelblast-on.png"),
				BackgroundDisabledImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-vowelblast.png"),
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			this.shuffleSettings = new CustomButtonImageSettings(){
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-shuffle.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-shuffle-on.png"),
				BackgroundDisabledImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-shuffle.png"),
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			this.freezeSettings = new CustomButtonImageSettings(){
				BackgroundNormalImage =  new ImageAsset("/Application/assets/UI/WeaponSelection/btn-freeze.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-freeze-on.png"),
				BackgroundDisabledImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-freeze.png"),
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			this.anythingGoesSettings = new CustomButtonImageSettings(){
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-anythinggoes.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-anythinggoes-on.png"),
				BackgroundDisabledImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-anythinggoes.png"),
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			this.lineClearSettings = new CustomButtonImageSettings(){
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-lineclear.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-lineclear-on.png"),
				BackgroundDisabledImage = new ImageAsset("/Application/assets/UI/WeaponSelection/btn-lineclear.png"),
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};
			// assign the correct button images to the buttons based on the types that were set.
			SetButton1Type(Globals.gameSettings.BonusTypes[0]);
			SetButton2Type(Globals.gameSettings.BonusTypes[1]);
			SetButton3Type(Globals.gameSettings.BonusTypes[2]);
		}

		/// <summary>
		/// kNone empties the slot by disabling and hiding it. Any other type only swaps the image
		/// and shows the button; Enabled is left as EnableWeapons last set it. The three
		/// SetButtonNType methods differ only in which button they touch.
		/// </summary>
		private void SetButton1Type(BonusType type){
			if(type == BonusType.kNone){
				Weapon1Btn.Enabled = false;
				Weapon1Btn.Visible = false;
				return;
			}
			Weapon1Btn.CustomImage = GetBonusMenuItem(type);
			Weapon1Btn.Visible = true;
		}

		private void SetButton2Type(BonusType type){
			if(type == BonusType.kNone){
				Weapon2Btn.Enabled = false;
				Weapon2Btn.Visible = false;
				return;
			}
			Weapon2Btn.CustomImage = GetBonusMenuItem(type);
			Weapon2Btn.Visible = true;
		}

		private void SetButton3Type(BonusType type){
			if(type == BonusType.kNone){
				Weapon3Btn.Enabled = false;
				Weapon3Btn.Visible = false;
				return;
			}
			Weapon3Btn.CustomImage = GetBonusMenuItem(type);
			Weapon3Btn.Visible = true;
		}

		/// <summary>
		/// Maps each bonus type to its image set. kNone and any unlisted value fall to the default
		/// branch and return null.
		/// </summary>
		private CustomButtonImageSettings GetBonusMenuItem(BonusType type){
			switch (type)
			{
			case BonusType.kFreeze:
				return this.freezeSettings;
			case BonusType.kVowelBlast:
				return this.vowelBlastSettings;
			case BonusType.kShuffle:
				return this.shuffleSettings;
			case BonusType.kLineClear:
				return this.lineClearSettings;
			case BonusType.kAnythingGoes:
				return this.anythingGoesSettings;
			default:
				return null;
			}
		}
		/// <summary>
		/// Translates a bonus type into the matching GameScene call. kNone, or any unlisted value,
		/// does nothing, which is what happens when an already-used slot index is fired.
		/// </summary>
		private void UseWeapon(BonusType type){
			switch (type)
			{
			case BonusType.kFreeze:
				GameScene.Instance.FreezeBtnPressed();
				break;
			case BonusType.kVowelBlast:
				GameScene.Instance.VowelBlastBtnPressed();
				break;
			case BonusType.kShuffle:
				GameScene.Instance.ShuffleBtnPressed();
				break;
			case BonusType.kLineClear:
				GameScene.Instance.LineClearBtnPressed();
				break;
			case BonusType.kAnythingGoes:
				GameScene.Instance.AnythingGoesBtnPressed();
				// Anything-goes is the only bonus that also changes this scene, showing its
				// notification until the word is submitted.
				this.anythingGoesInfo.Visible = true;
				break;
			default:
				break;
			}
		}
		#endregion
	}
}
