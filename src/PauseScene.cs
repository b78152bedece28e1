/*
 * Builds the pause screen as a UI scene: a full-size background, a title image and three buttons
 * for resume, restart and main menu. Resume hands control straight back to the shared GameScene
 * and InGameUI instances. Restart and main menu first open an InfoPopup confirmation, and its
 * callback switches the UI scene and puts an empty GameEngine2D scene in the director. The
 * constructor sets the 960x544 design size before it builds any widget.
 */
using System;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Audio;

namespace Underline
{
	internal class PauseScene : Sce.PlayStation.HighLevel.UI.Scene
	{
		private ImageBox bgd;
		private ImageBox title;
		private Button resumeGameBtn;
		private Button restartGameBtn;
		private Button returnToMenuBtn;
		/// <summary>
		/// Player for the click sound. Its volume is read from the settings once, here in the
		/// constructor, so later changes to SfxVolume do not reach it.
		/// </summary>
		SoundPlayer sound;

		public PauseScene() 
		{ 
			// Runs first so the design size is fixed at 960x544 before the widgets below are
			// placed in those coordinates.
			this.InitializeWidget(); 

			Sound movSound = new Sound ("/Application/assets/Sounds/button-click.wav");
			sound = movSound.CreatePlayer ();
			sound.Volume = Globals.gameSettings.SfxVolume;

			bgd = new ImageBox ();
			bgd.Name = "Background";
			bgd.Image = new ImageAsset ("/Application/assets/UI/bg-blank.png");
			bgd.SetPosition (0, 0);
			// Covers the whole 960x544 design area from the top-left corner.
			bgd.SetSize (960.0f, 544.0f);
			bgd.Anchors = Anchors.None;
			bgd.Visible = true;

			title = new ImageBox ();
			title.Name = "Title";
			title.Image = new ImageAsset ("/Application/assets/UI/Pause/header-paused.png");
			// With a middle-centre pivot, SetPosition places the image's centre, so (480, 180)
			// centres the title on the 960-wide screen.
			title.PivotType = PivotType.MiddleCenter;
			title.SetPosition (480, 180);
			title.SetSize (371.0f, 139f);
			title.Anchors = Anchors.None;
			title.Visible = true;


			resumeGameBtn = new Button ();
			resumeGameBtn.Name = "ResumeGameBtn";
			resumeGameBtn.IconImage = null;
			resumeGameBtn.Style = ButtonStyle.Custom;
			resumeGameBtn.CustomImage = new CustomButtonImageSettings();
			resumeGameBtn.CustomImage.BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Common/btn-resume-off.png");
			resumeGameBtn.CustomImage.BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Common/btn-resume-on.png");
			resumeGameBtn.CustomImage.BackgroundDisabledImage = null;
			resumeGameBtn.CustomImage.BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0);
			resumeGameBtn.PivotType = PivotType.MiddleCenter;
			// The three buttons share y = 380 and sit at x = 280, 480 and 680, so from left to
			// right they are main menu, restart and resume, each positioned by its centre.
			resumeGameBtn.SetPosition (680.0f, 380);
			resumeGameBtn.SetSize (182.0f, 147.0f);
			resumeGameBtn.Anchors = Anchors.None;
			resumeGameBtn.Visible = true;



			restartGameBtn = new Button ();
			restartGameBtn.Name = "restartGameBtn";
			restartGameBtn.IconImage = null;
			restartGameBtn.Style = ButtonStyle.Custom;
			restartGameBtn.CustomImage = new CustomButtonImageSettings();
			restartGameBtn.CustomImage.BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Common/btn-restart-off.png");
			restartGameBtn.CustomImage.BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Common/btn-restart-on.png");
			restartGameBtn.CustomImage.BackgroundDisabledImage = null;
			restartGameBtn.CustomImage.BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0);
			restartGameBtn.PivotType = PivotType.MiddleCenter;
			restartGameBtn.SetPosition (480, 380);
			restartGameBtn.SetSize (189.0f, 147.0f);
			restartGameBtn.Anchors = Anchors.None;
			restartGameBtn.Visible = true;


			returnToMenuBtn = new Button ();
			returnToMenuBtn.Name = "returnToMenuBtn";
			returnToMenuBtn.IconImage = null;
			returnToMenuBtn.Style = ButtonStyle.Custom;
			returnToMenuBtn.CustomImage = new CustomButtonImageSettings();
			returnToMenuBtn.CustomImage.BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Common/btn-mainmenu-off.png");
			returnToMenuBtn.CustomImage.BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Common/btn-mainmenu-on.png");
			returnToMenuBtn.CustomImage.BackgroundDisabledImage = null;
			returnToMenuBtn.CustomImage.BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0);
			returnToMenuBtn.PivotType = PivotType.MiddleCenter;
			returnToMenuBtn.SetPosition (280, 380);
			returnToMenuBtn.SetSize (148.0f, 147.0f);
			returnToMenuBtn.Anchors = Anchors.None;
			returnToMenuBtn.Visible = true;
			// Resume acts at once, while the other two buttons only open a confirmation popup.
			resumeGameBtn.ButtonAction += this.HandleResumeGameBtnButtonAction;
			restartGameBtn.ButtonAction += this.HandleRestartGameBtnButtonAction;
			returnToMenuBtn.ButtonAction += this.HandleReturnToMenuBtnButtonAction;

			RootWidget.AddChildLast (bgd);
			RootWidget.AddChildLast (title);
			RootWidget.AddChildLast (resumeGameBtn);
			RootWidget.AddChildLast (restartGameBtn);
			RootWidget.AddChildLast (returnToMenuBtn);

			// Runs after every widget is added, since it walks RootWidget.Children; a widget added
			// after this loop would not pass through Utilities.ResizeUI.
			foreach (Widget child in RootWidget.Children) {
				Utilities.ResizeUI (child);
			}
		}

		private void InitializeWidget() 
		{ 
			this.InitializeWidget (LayoutOrientation.Horizontal); 
		}

		void HandleRestartGameBtnButtonAction (object sender, TouchEventArgs e)
		{
			// The popup gets HandleRestartAction as its callback, so the restart happens only when
			// that callback runs, not here.
			Dialog restartInfo = new InfoPopup ("Are you sure you want to restart the game?\n\nAll progress will be lost from the current game.", true, HandleRestartAction);
			restartInfo.ShowEffect = new SlideInEffect(restartInfo, 400.0f, FourWayDirection.Down, SlideInEffectInterpolator.EaseOutQuad);
			restartInfo.HideEffect = new TiltDropEffect();
			restartInfo.Show ();
		}




		void HandleRestartAction (object sender, TouchEventArgs e)
		{
			// The next UI scene depends on the mode: Classic and TimeAttack go back to weapon
			// selection, and PassNPlay and Wordsearch go to the Loading scene. With any other mode
			// the UI scene stays as it is.
			if(GameScene.Instance.chosenGameMode == GameMode.Classic || GameScene.Instance.chosenGameMode == GameMode.TimeAttack)
			{
				WeaponSelectScene weaponSelectScene = new WeaponSelectScene ();
				UISystem.SetScene (weaponSelectScene);
			}
			else if(GameScene.Instance.chosenGameMode == GameMode.PassNPlay || GameScene.Instance.chosenGameMode == GameMode.Wordsearch)
			{
				Loading loadingScene = new Loading ();
				UISystem.SetScene (loadingScene);
			}



			// Runs for every mode and drops the current game by putting an empty GameEngine2D
			// scene in the director.
			Director.Instance.ReplaceScene (new Sce.PlayStation.HighLevel.GameEngine2D.Scene ());
		}

		void HandleResumeGameBtnButtonAction (object sender, TouchEventArgs e)
		{
			// Undoes the pause: the scheduler and actions run again, and gameState returns to the
			// value saved in prevGameState.
			GameScene.Instance.ResumeSchedulerAndActions ();
			GameScene.Instance.gameState = GameScene.Instance.prevGameState;

			// The volume is set before resuming so the music comes back at the current MusicVolume
			// setting.
			GameScene.Instance.bgmPlayer.Volume = Globals.gameSettings.MusicVolume;
			GameScene.Instance.bgmPlayer.Resume ();
			// Shows the shared InGameUI instance rather than a new one.
			UISystem.SetScene (InGameUI.Instance);
		}

		void HandleReturnToMenuBtnButtonAction (object sender, TouchEventArgs e)
		{
			Dialog returnToMenuInfo = new InfoPopup ("Are you sure you want to return to the main menu?\n\nAll progress will be lost from the current game.", true, HandleReturnToMenuAction);
			returnToMenuInfo.ShowEffect = new SlideInEffect(returnToMenuInfo, 400.0f, FourWayDirection.Down,
				SlideInEffectInterpolator.EaseOutQuad);
			returnToMenuInfo.HideEffect = new TiltDropEffect();
			returnToMenuInfo.Show ();
		}

		void HandleReturnToMenuAction (object sender, TouchEventArgs e)
		{
			MainMenu mainMenu = new MainMenu ();
			CrossFadeTransition transition = new CrossFadeTransition (200.0f, CrossFadeTransitionInterpolator.EaseOutQuad);
			// Switches the UI to a new main menu with a 200 cross-fade, then empties the director
			// as the restart path does.
			UISystem.SetScene (mainMenu, transition);
			Director.Instance.ReplaceScene (new Sce.PlayStation.HighLevel.GameEngine2D.Scene ());
		}

		private void InitializeWidget (LayoutOrientation orientation) 
		{
			SetWidgetLayout (orientation);
			UpdateLanguage ();
		}

		/// <summary>
		/// Vertical swaps the design size to 544x960, while Horizontal and any other value use
		/// 960x544. The chosen orientation is stored in _currentLayoutOrientation.
		/// </summary>
		public void SetWidgetLayout (LayoutOrientation orientation) 
		{
			switch (orientation) 
			{
			case LayoutOrientation.Vertical:
			{
				this.DesignWidth = 544.0f;
				this.DesignHeight = 960.0f;
				break;
			}
			default:
			{
				this.DesignWidth = 960.0f;
				this.DesignHeight = 544.0f;
				break;
			}
			}
			this._currentLayoutOrientation = orientation;
		}

		public void UpdateLanguage() 
		{
		}

		private void onShowing(object sender, System.EventArgs e) 
		{
		}

		private void onShown(object sender, System.EventArgs e) 
		{
		}
		private LayoutOrientation _currentLayoutOrientation;
	}
}
