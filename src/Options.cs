/*
 * Builds the options screen's controls on top of the background and holds the player's edits until
 * the screen is left. The constructor turns the saved SFX and music volumes from 0–1 fractions
 * into whole percentages, places each slider marker along its track by that percentage, and wires
 * the handlers. The plus and minus handlers move a volume by 10 and its marker by a tenth of the
 * slider width, while the toggles keep their own checked state. The exit button writes all four
 * values back as fractions and saves them. It then either resumes the game or opens a new main
 * menu, depending on the ingame flag.
 */
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Audio;


namespace Underline
{
	partial class Options
	{
		private Sce.PlayStation.HighLevel.UI.Button MainMenuBtn;
		private ToggleButton autoHintBtn;
		private ToggleButton useWordsOnceBtn;
		private Sce.PlayStation.HighLevel.UI.Button sfxPlusBtn;
		private Sce.PlayStation.HighLevel.UI.Button sfxMinusBtn;
		private Sce.PlayStation.HighLevel.UI.Button musicPlusBtn;
		private Sce.PlayStation.HighLevel.UI.Button musicMinusBtn;
		private Sce.PlayStation.HighLevel.UI.ImageBox sfxMarker;
		private Sce.PlayStation.HighLevel.UI.ImageBox musicMarker;
		/// <summary>
		/// The markers' design x of 750, multiplied by the screen-width scale.
		/// </summary>
		private float xOffsetForSlider;
		/// <summary>
		/// Screen-pixel distance a marker travels from 0 to 100 percent, so each 10-point step
		/// moves it a tenth of this.
		/// </summary>
		private float sliderWidth;
		/// <summary>
		/// Percent in steps of 10, while the settings hold the same value as a 0–1 fraction. The
		/// handlers divide by 100 when applying or saving it.
		/// </summary>
		private float sfxVolume;
		private float musicVolume;
		/// <summary>
		/// True selects the resume button art and width, the resume touch handler, and the popup
		/// the toggles show about deferred settings.
		/// </summary>
		private bool ingame;
		/// <summary>
		/// One click player shared by every button. The SFX handlers reset its volume on each
		/// press, so the click previews the level being chosen.
		/// </summary>
		private SoundPlayer sound;
		
		public Options( bool ingame )
		{
			// Runs before any control is added, so the background is the first root child and the
			// buttons follow it.
			InitializeWidget();
			this.ingame = ingame;
			
			//sound
			Sound sound = new Sound( "/Application/assets/Sounds/button-click.wav" );
			this.sound = sound.CreatePlayer();
			this.sound.Volume = Globals.gameSettings.SfxVolume;
			
			this.MainMenuBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.MainMenuBtn.Name = "MainMenuBtn";
			this.MainMenuBtn.IconImage = null;
			this.MainMenuBtn.Style = ButtonStyle.Custom;
			// The exit button is a main-menu button outside a game and a resume button inside one,
			// and the resume art is 34 units wider.
			if ( !ingame )
			{
				this.MainMenuBtn.CustomImage = new CustomButtonImageSettings { BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Common/btn-mainmenu-off.png"), BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Common/btn-mainmenu-on.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0) };
				this.MainMenuBtn.SetSize (148.0f, 147.0f);
			}
			else
			{
				this.MainMenuBtn.CustomImage = new CustomButtonImageSettings { BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Common/btn-resume-off.png"), BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Common/btn-resume-on.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0) };
				this.MainMenuBtn.SetSize (182.0f, 147.0f);
			}
			this.MainMenuBtn.PivotType = PivotType.MiddleCenter;
			this.MainMenuBtn.SetPosition (480.0f, 460.0f);
			this.MainMenuBtn.Anchors = Anchors.None;
			this.MainMenuBtn.Visible = true;
			
			this.autoHintBtn = new ToggleButton();
			this.autoHintBtn.Name = "AutoHintBtn";
			this.autoHintBtn.IconImage = null;
			this.autoHintBtn.PivotType = PivotType.MiddleCenter;
			this.autoHintBtn.SetPosition (375.0f, 313.0f);
			this.autoHintBtn.SetSize (171.0f, 68.0f);
			this.autoHintBtn.Anchors = Anchors.None;
			this.autoHintBtn.Visible = true;
			this.autoHintBtn.ButtonAction += this.HandleAutoHintBtnButtonAction;
			
			this.useWordsOnceBtn = new ToggleButton();
			this.useWordsOnceBtn.Name = "UseWordsOnceBtn";
			this.useWordsOnceBtn.IconImage = null;
			this.useWordsOnceBtn.PivotType = PivotType.MiddleCenter;
			this.useWordsOnceBtn.SetPosition (375.0f, 223.0f);
			this.useWordsOnceBtn.SetSize (171.0f, 68.0f);
			this.useWordsOnceBtn.Anchors = Anchors.None;
			this.useWordsOnceBtn.Visible = true;
			this.useWordsOnceBtn.ButtonAction += this.HandleUseWordsOnceBtnButtonAction;
			
			this.sfxMinusBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.sfxMinusBtn.Name = "SfxMinusBtn";
			this.sfxMinusBtn.IconImage = null;
			this.sfxMinusBtn.Style = ButtonStyle.Custom;
		    this.sfxMinusBtn.CustomImage = new CustomButtonImageSettings { BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Options/btn-minus-off.png"), BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Options/btn-minus-on.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0) };
			this.sfxMinusBtn.PivotType = PivotType.MiddleCenter;
			this.sfxMinusBtn.SetPosition (716.0f, 223.0f);
			this.sfxMinusBtn.SetSize (46.0f, 58.0f);
			this.sfxMinusBtn.Anchors = Anchors.None;
			this.sfxMinusBtn.Visible = true;
			
			this.sfxPlusBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.sfxPlusBtn.Name = "SfxPlusBtn";
			this.sfxPlusBtn.IconImage = null;
			this.sfxPlusBtn.Style = ButtonStyle.Custom;
		    this.sfxPlusBtn.CustomImage = new CustomButtonImageSettings { BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Options/btn-plus-off.png"), BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Options/btn-plus-on.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0) };
			this.sfxPlusBtn.PivotType = PivotType.MiddleCenter;
			this.sfxPlusBtn.SetPosition (870.0f, 223.0f);
			this.sfxPlusBtn.SetSize (46.0f, 58.0f);
			this.sfxPlusBtn.Anchors = Anchors.None;
			this.sfxPlusBtn.Visible = true;
			
			this.sfxMarker = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.sfxMarker.Name = "SFXMarker";
			this.sfxMarker.Image = new ImageAsset("/Application/assets/UI/Options/btn-slider.png");
			this.sfxMarker.PivotType = PivotType.MiddleCenter;
			this.sfxMarker.SetPosition (750.0f, 223.0f);
			this.sfxMarker.SetSize (16.0f, 62.0f);
			this.sfxMarker.Anchors = Anchors.None;
			this.sfxMarker.Visible = true;
			// For example, a saved 0.7 becomes 70, and the rounding absorbs float error such as
			// 0.6999.
			this.sfxVolume = (float)System.Math.Round(Globals.gameSettings.SfxVolume*100.0f);
			
			this.musicMarker = new Sce.PlayStation.HighLevel.UI.ImageBox();
			this.musicMarker.Name = "MusicMarker";
			this.musicMarker.Image = new ImageAsset("/Application/assets/UI/Options/btn-slider.png");
			this.musicMarker.PivotType = PivotType.MiddleCenter;
			this.musicMarker.SetPosition (750.0f, 313.0f);
			this.musicMarker.SetSize (16.0f, 62.0f);
			this.musicMarker.Anchors = Anchors.None;
			this.musicMarker.Visible = true;
			this.musicVolume = (float)System.Math.Round(Globals.gameSettings.MusicVolume*100.0f);
			
			this.musicMinusBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.musicMinusBtn.Name = "MusicMinusBtn";
			this.musicMinusBtn.IconImage = null;
			this.musicMinusBtn.Style = ButtonStyle.Custom;
		    this.musicMinusBtn.CustomImage = new CustomButtonImageSettings { BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Options/btn-minus-off.png"), BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Options/btn-minus-on.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0) };
			this.musicMinusBtn.PivotType = PivotType.MiddleCenter;
			this.musicMinusBtn.SetPosition (716.0f, 313.0f);
			this.musicMinusBtn.SetSize (46.0f, 58.0f);
			this.musicMinusBtn.Anchors = Anchors.None;
			this.musicMinusBtn.Visible = true;
			
			this.musicPlusBtn = new Sce.PlayStation.HighLevel.UI.Button();
			this.musicPlusBtn.Name = "MusicPlusBtn";
			this.musicPlusBtn.IconImage = null;
			this.musicPlusBtn.Style = ButtonStyle.Custom;
		    this.musicPlusBtn.CustomImage = new CustomButtonImageSettings { BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Options/btn-plus-off.png"), BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Options/btn-plus-on.png"), BackgroundDisabledImage = null, BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0) };
			this.musicPlusBtn.PivotType = PivotType.MiddleCenter;
			this.musicPlusBtn.SetPosition (870.0f, 313.0f);
			this.musicPlusBtn.SetSize (46.0f, 58.0f);
			this.musicPlusBtn.Anchors = Anchors.None;
			this.musicPlusBtn.Visible = true;

			// Each toggle's Checked mirrors its setting directly and is copied back unchanged on
			// exit. The second toggle therefore holds WordRepeatsAllowed as it stands.
			autoHintBtn.Checked = Globals.gameSettings.AutoHintEnabled;
			useWordsOnceBtn.Checked = Globals.gameSettings.WordRepeatsAllowed;
			
			this.sfxMinusBtn.ButtonAction += this.HandleSfxMinusBtnButtonAction;
			this.sfxPlusBtn.ButtonAction += this.HandleSfxPlusBtnButtonAction;
			this.musicMinusBtn.ButtonAction += this.HandleMusicMinusBtnButtonAction;
			this.musicPlusBtn.ButtonAction += this.HandleMusicPlusBtnButtonAction;

			RootWidget.AddChildLast(this.MainMenuBtn);
			RootWidget.AddChildLast(this.autoHintBtn);
			RootWidget.AddChildLast(this.useWordsOnceBtn);
			RootWidget.AddChildLast(this.sfxMinusBtn);
			RootWidget.AddChildLast(this.sfxPlusBtn);
			RootWidget.AddChildLast(this.musicMinusBtn);
			RootWidget.AddChildLast(this.musicPlusBtn);
			RootWidget.AddChildLast(this.sfxMarker);
			RootWidget.AddChildLast(this.musicMarker);
			// The exit button reacts to raw touch events, while the other buttons use
			// ButtonAction.
			if ( ingame )
			{
				this.MainMenuBtn.TouchEventReceived += this.HandleResumeBtnTouchEventReceived;
			}
			else
			{
				this.MainMenuBtn.TouchEventReceived += this.HandleMainMenuBtnTouchEventReceived;
			}
			// Every root child, the background included, passes through this call before the
			// markers are offset. The volume offsets below are added to whatever X it leaves.
			foreach( Widget w in RootWidget.Children)
			{
				Utilities.ResizeUI(w);
			}
			// Screen width relative to the 960-wide design, for example 1280 / 960 ≈ 1.333.
			float scaleFactorX = AppMain.graphics.Screen.Width/960.0f;
			
			this.xOffsetForSlider = 750.0f*scaleFactorX;
			
			// Track length in design units depends on the resolution. The initial offset uses it
			// unscaled, while sliderWidth scales it. At 1024x480 and volume 50, the marker first
			// moves 35 px, and each later step moves 0.1 × 74.67 ≈ 7.47 px.
			if ( AppMain.graphics.Screen.Width==1024 && AppMain.graphics.Screen.Height==480 )
			{
				this.sfxMarker.X += (this.sfxVolume/100.0f)*70.0f;
				this.musicMarker.X += (this.musicVolume/100.0f)*70.0f;
				this.sliderWidth = 70.0f*scaleFactorX;
			}
			else if ( AppMain.graphics.Screen.Width==1280 && AppMain.graphics.Screen.Height==800 )
			{
				this.sfxMarker.X += (this.sfxVolume/100.0f)*95.0f;
				this.musicMarker.X += (this.musicVolume/100.0f)*95.0f;
				this.sliderWidth = 95.0f*scaleFactorX;
			}
			else if ( scaleFactorX >= 1.0f )
			{
				this.sfxMarker.X += (this.sfxVolume/100.0f)*85.0f;
				this.musicMarker.X += (this.musicVolume/100.0f)*85.0f;
				this.sliderWidth = 85.0f*scaleFactorX;
			}
			else
			{
				this.sfxMarker.X += (this.sfxVolume/100.0f)*90.0f;
				this.musicMarker.X += (this.musicVolume/100.0f)*90.0f;
				this.sliderWidth = 90.0f*scaleFactorX;
			}
		}

		/// <summary>
		/// Only gives feedback. The toggle's own state is what the exit handlers read, so nothing
		/// is applied here.
		/// </summary>
		private void HandleUseWordsOnceBtnButtonAction( object sender, Sce.PlayStation.HighLevel.UI.TouchEventArgs e )
		{
			sound.Play();
			if ( ingame )
			{
				// Shown on every press during a game, whichever way the toggle moved.
				InfoPopup infoPopup = new InfoPopup("This setting won't be applied until your next new game.",false,null);
				infoPopup.ShowEffect = new Sce.PlayStation.HighLevel.UI.SlideInEffect(infoPopup, 400.0f, Sce.PlayStation.HighLevel.UI.FourWayDirection.Down, Sce.PlayStation.HighLevel.UI.SlideInEffectInterpolator.EaseOutQuad);
				infoPopup.HideEffect = new Sce.PlayStation.HighLevel.UI.TiltDropEffect();
				infoPopup.Show();
			}
		}
		
		private void HandleAutoHintBtnButtonAction( object sender, Sce.PlayStation.HighLevel.UI.TouchEventArgs e )
		{
			sound.Play();
			if ( ingame )
			{
				InfoPopup infoPopup = new InfoPopup("This setting won't be applied until your next new game.",false,null);
				infoPopup.ShowEffect = new Sce.PlayStation.HighLevel.UI.SlideInEffect(infoPopup, 400.0f, Sce.PlayStation.HighLevel.UI.FourWayDirection.Down, Sce.PlayStation.HighLevel.UI.SlideInEffectInterpolator.EaseOutQuad);
				infoPopup.HideEffect = new Sce.PlayStation.HighLevel.UI.TiltDropEffect();
				infoPopup.Show();
			}
		}
		
		/// <summary>
		/// Changes only the stored percentage and the marker. The new music level reaches a player
		/// only in the resume handler.
		/// </summary>
		private void HandleMusicMinusBtnButtonAction( object sender, Sce.PlayStation.HighLevel.UI.TouchEventArgs e )
		{
			sound.Play();
			// The check comes before the step, so at 0 a press still clicks but changes nothing.
			if ( this.musicVolume > 0.0f )
			{
				this.musicVolume -= 10.0f;
				
				this.musicMarker.X -= 0.1f*this.sliderWidth;
			}
		}

		private void HandleMusicPlusBtnButtonAction( object sender, Sce.PlayStation.HighLevel.UI.TouchEventArgs e )
		{
			sound.Play();
			if ( this.musicVolume < 100.0f )
			{
				this.musicVolume += 10.0f;
				
				this.musicMarker.X += 0.1f*this.sliderWidth;

			}
		}

		/// <summary>
		/// Volume is applied before Play, so the click sounds at the new level. At 100 the step is
		/// skipped and the click replays at full volume.
		/// </summary>
		private void HandleSfxPlusBtnButtonAction( object sender, Sce.PlayStation.HighLevel.UI.TouchEventArgs e )
		{
			if ( this.sfxVolume < 100.0f )
			{
				this.sfxVolume += 10.0f;

				this.sfxMarker.X += 0.1f*this.sliderWidth;
			}
			sound.Volume = this.sfxVolume/100.0f;
			sound.Play();
		}
		
		private void HandleSfxMinusBtnButtonAction( object sender, Sce.PlayStation.HighLevel.UI.TouchEventArgs e )
		{
			if ( this.sfxVolume > 0.0f )
			{
				this.sfxVolume -= 10.0f;
				
				this.sfxMarker.X -= 0.1f*this.sliderWidth;
			}
			sound.Volume = this.sfxVolume/100.0f;
			sound.Play();
		}

		/// <summary>
		/// Writes the settings before Save, then reads the music level back from them for the
		/// paused background music before resuming it.
		/// </summary>
		private void HandleResumeBtnTouchEventReceived( object sender, Sce.PlayStation.HighLevel.UI.TouchEventArgs e )
		{
			sound.Play();
			
			Globals.gameSettings.AutoHintEnabled = autoHintBtn.Checked;
			Globals.gameSettings.WordRepeatsAllowed = useWordsOnceBtn.Checked;
			Globals.gameSettings.SfxVolume = this.sfxVolume/100.0f;
			Globals.gameSettings.MusicVolume = this.musicVolume/100.0f;
			
			Globals.gameSettings.Save();
			
			GameScene.Instance.bgmPlayer.Volume = Globals.gameSettings.MusicVolume;
			GameScene.Instance.bgmPlayer.Resume();
			
			// Restarts the paused scene and returns the game to the state it had before this
			// screen, then shows the in-game UI.
			GameScene.Instance.ResumeSchedulerAndActions();
			GameScene.Instance.gameState = GameScene.Instance.prevGameState;
			UISystem.SetScene(InGameUI.Instance);
		}
		
		/// <summary>
		/// Saves exactly as the resume path does, then cross-fades into a freshly created main menu
		/// instead of returning to a game.
		/// </summary>
		private void HandleMainMenuBtnTouchEventReceived( object sender, Sce.PlayStation.HighLevel.UI.TouchEventArgs e )
		{
			sound.Play();
			
			Globals.gameSettings.AutoHintEnabled = autoHintBtn.Checked;
			Globals.gameSettings.WordRepeatsAllowed = useWordsOnceBtn.Checked;
			Globals.gameSettings.SfxVolume = this.sfxVolume/100.0f;
			Globals.gameSettings.MusicVolume = this.musicVolume/100.0f;
			
			Globals.gameSettings.Save();
			
			MainMenu mainMenu = new MainMenu();
			CrossFadeTransition transition = new CrossFadeTransition(200.0f, CrossFadeTransitionInterpolator.EaseOutQuad);
			transition.NextSceneFront = false;
			UISystem.SetScene(mainMenu, transition);
		}
	}
}
