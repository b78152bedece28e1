/*
 * Builds the pass-and-play hand-off screen shown between turns and routes its three buttons back
 * into the running game or out of it. The constructor reads GameScene.Instance.passNPlayState to
 * choose which player's pass image to show, so that singleton must already exist and hold a
 * start-turn state. Taking the turn resumes the paused GameScene, restores its previous game state
 * and music, moves the start-turn state to the matching turn state, and switches the UI to
 * InGameUI.Instance. Restart and main-menu each open a confirmation popup. The popup's callback
 * sets a new UI scene and replaces the Director's scene with an empty GameEngine2D scene.
 */
using System;
using System.Linq;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Audio;

namespace Underline
{
	internal class PassNPlayNextTurnScene : Sce.PlayStation.HighLevel.UI.Scene
	{
		ImageBox bgd;
		ImageBox title;
		ImageBox passImage;
		
		Button takeTurnBtn;
		Button restartGameBtn;
		Button returnToMenuBtn;
		
		/// <summary>
		/// Its volume is copied from SfxVolume once, at construction, so a later change to that
		/// setting does not reach this player.
		/// </summary>
		SoundPlayer sound;
		
	    /// <summary>
	    /// Recorded by SetWidgetLayout and read by onShowing and onShown.
	    /// </summary>
	    Sce.PlayStation.HighLevel.UI.LayoutOrientation _currentLayoutOrientation;
		
		public PassNPlayNextTurnScene() : base()
		{
			// Runs before any widget is built, so the design size is already 960x544 when the
			// positions below are given in those coordinates.
			InitializeWidget();
			Sound tempSound = new Sound("/Application/assets/Sounds/button-click.wav");
			sound = tempSound.CreatePlayer();
			sound.Volume = Globals.gameSettings.SfxVolume;
			
	        //background image setup
	        ImageAsset bgdImageAsset = new ImageAsset("/Application/assets/UI/bg-blank.png");
	        bgd = new ImageBox();
	        bgd.Name = "Background";
	        bgd.Image = bgdImageAsset;
	        bgd.SetPosition(0, 0);
	        // Covers the whole landscape design area set by SetWidgetLayout.
	        bgd.SetSize(960, 544);
	        bgd.Anchors = Anchors.None;
	        bgd.Visible = true;
			
			ImageAsset titleImageAsset = new ImageAsset("/Application/assets/circles-underline.png");
			title = new ImageBox();
			title.Name = "Title";
			title.Image = titleImageAsset;
			title.PivotType = PivotType.MiddleCenter;
	        // With a MiddleCenter pivot the position is the widget's centre, so x=480 centres it
	        // on the 960-wide design.
	        title.SetPosition(480, 90);
	        title.SetSize(488, 137);
	        title.Anchors = Anchors.None;
	        title.Visible = true;
			
			passImage = new ImageBox();
			passImage.Name = "PassImage";
			// If the state is neither start-turn value, no image is assigned and the box shows
			// nothing.
			if(GameScene.Instance.passNPlayState == GameScene.PassNPlayState.player1StartTurn)
			{
				passImage.Image = new ImageAsset("/Application/assets/UI/InGame/pass-player1.png");
			}
			else if(GameScene.Instance.passNPlayState == GameScene.PassNPlayState.player2StartTurn)
			{
				passImage.Image = new ImageAsset("/Application/assets/UI/InGame/pass-player2.png");
			}
			passImage.PivotType = PivotType.MiddleCenter;
	        passImage.SetPosition(480, 450);
	        passImage.SetSize(360, 140);
	        passImage.Anchors = Anchors.None;
	        passImage.Visible = true;
			
			// Take turn button
			takeTurnBtn = new Button();
			takeTurnBtn.Name = "takeTurnBtn";
			takeTurnBtn.IconImage = null;
			takeTurnBtn.Style = ButtonStyle.Custom;
			takeTurnBtn.CustomImage = new CustomButtonImageSettings() {
	            BackgroundNormalImage = new ImageAsset("/Application/assets/UI/MainMenu/btn-home-play-off.png"),
	            BackgroundPressedImage = new ImageAsset("/Application/assets/UI/MainMenu/btn-home-play-on.png"),
	            BackgroundDisabledImage = null,
	            BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
	        };
	        takeTurnBtn.PivotType = PivotType.MiddleCenter;
	        // The three buttons share the row y=320: menu at x=160, take-turn at x=480 and restart
	        // at x=800.
	        takeTurnBtn.SetPosition(480, 320);
	        takeTurnBtn.SetSize(293, 292);
	        takeTurnBtn.Anchors = Anchors.None;
	        takeTurnBtn.Visible = true;

			// Restart game button
			restartGameBtn = new Button();
			restartGameBtn.Name = "restartGameBtn";
			restartGameBtn.IconImage = null;
			restartGameBtn.Style = ButtonStyle.Custom;
			restartGameBtn.CustomImage = new CustomButtonImageSettings() {
	            BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Common/btn-restart-off.png"),
	            BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Common/btn-restart-on.png"),
	            BackgroundDisabledImage = null,
	            BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
	        };
	        restartGameBtn.PivotType = PivotType.MiddleCenter;
	        restartGameBtn.SetPosition(800, 320);
	        restartGameBtn.SetSize(189, 147);
	        restartGameBtn.Anchors = Anchors.None;
	        restartGameBtn.Visible = true;
			
			// Return to Menu button
			returnToMenuBtn = new Button();
			returnToMenuBtn.Name = "returnToMenuBtn";
			returnToMenuBtn.IconImage = null;
			returnToMenuBtn.Style = ButtonStyle.Custom;
			returnToMenuBtn.CustomImage = new CustomButtonImageSettings() {
	            BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Common/btn-mainmenu-off.png"),
	            BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Common/btn-mainmenu-on.png"),
	            BackgroundDisabledImage = null,
	            BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
	        };
	        returnToMenuBtn.PivotType = PivotType.MiddleCenter;
	        returnToMenuBtn.SetPosition(160, 320);
	        returnToMenuBtn.SetSize(148, 147);
	        returnToMenuBtn.Anchors = Anchors.None;
	        returnToMenuBtn.Visible = true;
		
		
			//Event Handling
			takeTurnBtn.ButtonAction += HandleTakeTurnBtnButtonAction;
			restartGameBtn.ButtonAction += HandleRestartGameBtnButtonAction;
			returnToMenuBtn.ButtonAction += HandleReturnToMenuBtnButtonAction;
			
			// Order of adding sets drawing order: the background goes first so it sits behind
			// everything, and passImage goes last so it draws on top.
			this.RootWidget.AddChildLast(bgd);
			this.RootWidget.AddChildLast(title);
			this.RootWidget.AddChildLast(takeTurnBtn);
			this.RootWidget.AddChildLast(restartGameBtn);
			this.RootWidget.AddChildLast(returnToMenuBtn);
			this.RootWidget.AddChildLast(passImage);
			
			// Runs only after all six widgets are added, so each of them, the background included,
			// is rescaled once.
			foreach (Widget child in this.RootWidget.Children)
			{
				Utilities.ResizeUI(child);
			}
		}
		
		private void InitializeWidget()
		{
			InitializeWidget(Sce.PlayStation.HighLevel.UI.LayoutOrientation.Horizontal);
		}
		
		private void HandleRestartGameBtnButtonAction (object sender, TouchEventArgs e)
		{
			// This handler changes no game state itself; HandleRestartAction is handed to the
			// popup as its callback.
			Dialog popup = new InfoPopup("Are you sure you want to restart the game?\n\nAll progress will be lost from the current game.", true, HandleRestartAction);
			popup.ShowEffect = new SlideInEffect(popup, 400, FourWayDirection.Down, SlideInEffectInterpolator.EaseOutExponential);
			popup.HideEffect = new TiltDropEffect();
			popup.Show();
		}
		
		private void HandleRestartAction(object sender, TouchEventArgs e)
		{
			// Setting the Loading UI scene and then replacing the Director's scene with an empty
			// one drops the current game scene from the 2D engine.
			Loading loadingScene = new Loading();
			UISystem.SetScene(loadingScene);
			Director.Instance.ReplaceScene(new Sce.PlayStation.HighLevel.GameEngine2D.Scene());
		}
		
		private void HandleTakeTurnBtnButtonAction(object sender, TouchEventArgs e)
		{	
			// Undoes the pause. The scheduler resumes, gameState goes back to prevGameState, and
			// the music player takes the current MusicVolume setting before it resumes.
			GameScene.Instance.ResumeSchedulerAndActions();
			GameScene.Instance.gameState = GameScene.Instance.prevGameState;
			GameScene.Instance.bgmPlayer.Volume = Globals.gameSettings.MusicVolume;
			GameScene.Instance.bgmPlayer.Resume();
			
			// Only player1StartTurn and player2StartTurn are advanced, to player1Turn and
			// player2Turn. Any other state is left as it is, but the UI below still switches.
			if(GameScene.Instance.passNPlayState ==  GameScene.PassNPlayState.player1StartTurn)
			{
				GameScene.Instance.UpdatePassNPlayState(GameScene.PassNPlayState.player1Turn);
				
			}
			else if(GameScene.Instance.passNPlayState ==  GameScene.PassNPlayState.player2StartTurn)
			{				
				GameScene.Instance.UpdatePassNPlayState(GameScene.PassNPlayState.player2Turn);
			}
			// Reuses the InGameUI singleton rather than building a new in-game UI.
			UISystem.SetScene(InGameUI.Instance);
		}
		
		private void HandleReturnToMenuBtnButtonAction(object sender, TouchEventArgs e)
		{
			// Mirrors the restart flow; the exit itself happens only in HandleReturnToMenuAction,
			// which is passed as the popup's callback.
			Dialog popup = new InfoPopup("Are you sure you want to return to the main menu?\n\nAll progress will be lost from the current game.", true, HandleReturnToMenuAction);
			popup.ShowEffect = new SlideInEffect(popup, 400, FourWayDirection.Down, SlideInEffectInterpolator.EaseOutExponential);
			popup.HideEffect = new TiltDropEffect();
			popup.Show();
		}
		
		private void HandleReturnToMenuAction(object sender, TouchEventArgs e)
		{
			MainMenu mainMenu = new MainMenu();
			// Unlike restart, the menu is reached through a 200-long SineIn cross-fade. The game's
			// 2D scene is then replaced with an empty one.
			CrossFadeTransition transition = new CrossFadeTransition(200, CrossFadeTransitionInterpolator.SineIn);
			UISystem.SetScene(mainMenu, transition);
			Director.Instance.ReplaceScene(new Sce.PlayStation.HighLevel.GameEngine2D.Scene());
		}
		
		/// <summary>
		/// The parameterless overload calls this with Horizontal, so the constructor always starts
		/// in landscape.
		/// </summary>
		private void InitializeWidget(Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
	    {
	        // Perform widget initialization that depends on screen orientation
	        SetWidgetLayout(orientation);
	        
	        // Update UI language
	        UpdateLanguage();
	    }
	
	    public void SetWidgetLayout(Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
		{
			// Determine scene design width/height depending on orientation
			switch (orientation)
			{
				// Vertical swaps the dimensions to 544x960. Horizontal and any other value fall
				// through to the 960x544 landscape size.
				case Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
					// Portrait orientation
					this.DesignWidth = 544;
					this.DesignHeight = 960;
					break;
				case Sce.PlayStation.HighLevel.UI.LayoutOrientation.Horizontal:
				default:
					// Landscape orientation
					this.DesignWidth = 960;
					this.DesignHeight = 544;
					break;
			}		
			
			_currentLayoutOrientation = orientation;
	
	    }
	
	    /// <summary>
	    /// Has an empty body, so the call from InitializeWidget changes nothing.
	    /// </summary>
	    public void UpdateLanguage()
	    {
	    }
	
	
	    void onShowing(object sender, EventArgs e)
	    {
	        // The switch has only a default case that breaks, so this handler does nothing for any
	        // orientation; onShown below behaves the same way.
	        switch (_currentLayoutOrientation)
	        {
				default:
					break;
	        }
	    }
	
	    void onShown(object sender, EventArgs e)
	    {
	        switch (_currentLayoutOrientation)
	        {
				default:
					break;
	        }
	    }
	}
}
