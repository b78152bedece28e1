/*
 * Builds the game's main menu as a UI scene: a background, a title image and six custom-image
 * buttons on a 960x544 design canvas. The constructor first runs InitializeWidget, which creates
 * the two images, hooks the Showing and Shown events and applies the layout. It then adds the
 * buttons, wires their actions and passes every root child through Utilities.ResizeUI. When the
 * scene is shown, the title is hidden first and then handed to a new BunjeeJumpEffect. Button
 * handlers play a shared click sound and replace the current scene, except credits, which opens a
 * dialog without the sound.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Audio;


namespace Underline
{
	public class MainMenu : Sce.PlayStation.HighLevel.UI.Scene
	{
		
		
		#region Designer API

		
		
		/// <summary>
		/// Both image boxes are created in InitializeWidget, so any code that touches them must run
		/// after it.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.ImageBox Background;
		private Sce.PlayStation.HighLevel.UI.ImageBox UnderlineTitle;
		
		
		/// <summary>
		/// Holds the orientation last applied by SetWidgetLayout; onShowing and onShown switch on
		/// it.
		/// </summary>
		private Sce.PlayStation.HighLevel.UI.LayoutOrientation _currentLayoutOrientation;

		/// <summary>
		/// This parameterless overload defaults to horizontal and is the one the constructor calls.
		/// </summary>
		private void InitializeWidget ()
		{
			InitializeWidget(
				Sce.PlayStation.HighLevel.UI.LayoutOrientation.Horizontal
			);
		}

		/// <summary>
		/// The two image boxes must exist before SetWidgetLayout runs, because its default branch
		/// positions and sizes them.
		/// </summary>
		private void InitializeWidget (Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
		{
			Background = new Sce.PlayStation.HighLevel.UI.ImageBox();
			Background.Name = "Background";
			UnderlineTitle = new Sce.PlayStation.HighLevel.UI.ImageBox();
			UnderlineTitle.Name = "UnderlineTitle";
			Background.Image = new ImageAsset("/Application/assets/UI/bg-blank.png");
			UnderlineTitle.Image = new ImageAsset("/Application/assets/circles-underline.png");
			// 
			// Root Widget
			// 
			RootWidget.AddChildLast(Background);
			RootWidget.AddChildLast(UnderlineTitle);
			// 
			// MainMenu
			// 
			Showing += onShowing;
			// Subscribing here means both handlers run on every show of this scene, not only the
			// first.
			Shown += onShown;
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}
		
		public void SetWidgetLayout(Sce.PlayStation.HighLevel.UI.LayoutOrientation orientation)
		{
			// The Vertical case only swaps the design size to 544x960 and leaves widget positions
			// untouched; any other value, Horizontal included, takes the default branch.
			switch(orientation)
			{
				case Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
					DesignWidth = 544.00f;
					DesignHeight = 960.00f;
					break;
				default:
					DesignWidth = 960.00f;
					DesignHeight = 544.00f;
					Background.SetPosition(0.00f, 0.00f);
					Background.SetSize(960.00f, 544.00f);
					Background.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					Background.Visible = true;
					// The title spans x 236 to 724 (236 + 488), so its horizontal centre is 480,
					// half the 960 design width.
					UnderlineTitle.SetPosition(236.00f, 35.00f);
					UnderlineTitle.SetSize(488.00f, 137.00f);
					UnderlineTitle.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
					UnderlineTitle.Visible = true;
					break;
			}
			// Stored after the layout is applied, so the show handlers read the orientation
			// actually in use.
			_currentLayoutOrientation = orientation;
		}
		
		/// <summary>
		/// Empty body, yet it is still called at the end of InitializeWidget.
		/// </summary>
		public void UpdateLanguage()
		{
		}
		
		#endregion
		
		private void onShowing(object sender, EventArgs e)
		{
			// Both branches hide the title, so the outcome is the same whatever the orientation.
			switch(_currentLayoutOrientation)
			{
				case Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
					UnderlineTitle.Visible = false;
					break;
				default:
					UnderlineTitle.Visible = false;
					break;
			}
		}
		
		private void onShown(object sender, EventArgs e)
		{
			// Both branches build a fresh effect on the title, so each show starts a new animation
			// rather than reusing one.
			switch(_currentLayoutOrientation)
			{
				case Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
					BunjeeJumpEffect Effect1 = new BunjeeJumpEffect();
					Effect1.Widget = UnderlineTitle;
					Effect1.Start();
					break;
				default:
					BunjeeJumpEffect Effect2 = new BunjeeJumpEffect();
					Effect2.Widget = UnderlineTitle;
					Effect2.Start();
					break;
			}
		}
		
		private Button PlayButton;
		private Button ScoresButton;
		private Button OptionsButton;
		private Button AchievementsButton;
		private Button TutorialButton;
		private Button CreditsButton;
		
		/// <summary>
		/// One player is shared by every button handler. Its volume is read once from
		/// Globals.gameSettings.SfxVolume at construction and is not updated elsewhere in this
		/// class.
		/// </summary>
		Sce.PlayStation.Core.Audio.SoundPlayer sound;
		
		public MainMenu ()
		{
			// Must run first, because the lines below reposition UnderlineTitle, which
			// InitializeWidget creates.
			InitializeWidget();
			
			Sce.PlayStation.Core.Audio.Sound soundEffect = new Sce.PlayStation.Core.Audio.Sound("/Application/assets/Sounds/button-click.wav");
			sound = soundEffect.CreatePlayer();
			sound.Volume = Globals.gameSettings.SfxVolume;
			// With a middle-centre pivot, the position names the title's centre: the layout put
			// its top-left at 236,35 with size 488x137, giving a centre of 480,103.5, which
			// 480,103 matches.
			UnderlineTitle.PivotType = PivotType.MiddleCenter;
			UnderlineTitle.SetPosition(480.00f, 103.00f);
			this.PlayButton = new Button();
			this.PlayButton.Name = "PlayButton";
			this.PlayButton.IconImage = null;
			this.PlayButton.Style = ButtonStyle.Custom;
			// Custom style draws only the normal and pressed images. There is no disabled image,
			// and the zero nine-patch margin stretches each image whole.
			this.PlayButton.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/MainMenu/btn-home-play-off.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/MainMenu/btn-home-play-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			// Positions are centres because of this pivot, so Play sits at x 480, the middle of
			// the 960 design width.
			this.PlayButton.PivotType = PivotType.MiddleCenter;
			this.PlayButton.SetPosition(480.00f, 330.00f);
			this.PlayButton.SetSize(293.00f, 292.00f);
			this.PlayButton.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			this.PlayButton.Visible = true;
			this.ScoresButton = new Button();
			this.ScoresButton.Name = "ScoresButton";
			this.ScoresButton.IconImage = null;
			this.ScoresButton.Style = ButtonStyle.Custom;
			this.ScoresButton.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/MainMenu/btn-home-scores-off.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/MainMenu/btn-home-scores-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			this.ScoresButton.PivotType = PivotType.MiddleCenter;
			// Scores and Options share x 180; Achievements and Tutorial mirror them at 780 (960 −
			// 180). Each column has rows at y 230 and 420.
			this.ScoresButton.SetPosition(180.00f, 230.00f);
			this.ScoresButton.SetSize(181.00f, 181.00f);
			this.ScoresButton.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			this.ScoresButton.Visible = true;
			this.OptionsButton = new Button();
			this.OptionsButton.Name = "OptionsButton";
			this.OptionsButton.IconImage = null;
			this.OptionsButton.Style = ButtonStyle.Custom;
			this.OptionsButton.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/MainMenu/btn-home-options-off.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/MainMenu/btn-home-options-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			this.OptionsButton.PivotType = PivotType.MiddleCenter;
			this.OptionsButton.SetPosition(180.00f, 420.00f);
			this.OptionsButton.SetSize(181.00f, 181.00f);
			this.OptionsButton.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			this.OptionsButton.Visible = true;
			this.AchievementsButton = new Button();
			this.AchievementsButton.Name = "AchievementsButton";
			this.AchievementsButton.IconImage = null;
			this.AchievementsButton.Style = ButtonStyle.Custom;
			this.AchievementsButton.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/MainMenu/btn-home-achievements-off.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/MainMenu/btn-home-achievements-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			this.AchievementsButton.PivotType = PivotType.MiddleCenter;
			this.AchievementsButton.SetPosition(780.00f,230.00f);
			this.AchievementsButton.SetSize(181.00f,181.00f);
			this.AchievementsButton.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			this.AchievementsButton.Visible = true;
			this.TutorialButton = new Button();
			this.TutorialButton.Name = "TutorialButton";
			this.TutorialButton.IconImage = null;
			this.TutorialButton.Style = ButtonStyle.Custom;
			this.TutorialButton.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/MainMenu/btn-home-tutorial-off.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/MainMenu/btn-home-tutorial-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			this.TutorialButton.PivotType = PivotType.MiddleCenter;
			this.TutorialButton.SetPosition(780.00f, 420.00f);
			this.TutorialButton.SetSize(181.00f, 181.00f);
			this.TutorialButton.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			this.TutorialButton.Visible = true;
			this.CreditsButton = new Button();
			this.CreditsButton.Name = "CreditsButton";
			this.CreditsButton.IconImage = null;
			this.CreditsButton.Style = ButtonStyle.Custom;
			this.CreditsButton.CustomImage = new Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings() {
				BackgroundNormalImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/MainMenu/btn-home-credits-off.png"),
				BackgroundPressedImage = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/MainMenu/btn-home-credits-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new Sce.PlayStation.HighLevel.UI.NinePatchMargin(0, 0, 0, 0)
			};
			this.CreditsButton.PivotType = PivotType.MiddleCenter;
			// The small 84x84 credits button is centred near the top-right corner, at 865,95.
			this.CreditsButton.SetPosition(865.00f, 95.00f);
			this.CreditsButton.SetSize(84.00f, 84.00f);
			this.CreditsButton.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			this.CreditsButton.Visible = true;

			// Every button gets exactly one handler, and each handler builds a new scene or dialog
			// on each press.
			this.PlayButton.ButtonAction += HandlePlayButtonButtonAction;
			this.OptionsButton.ButtonAction += HandleOptionsButtonButtonAction;
			this.AchievementsButton.ButtonAction += HandleAchievementsButtonButtonAction;
			this.TutorialButton.ButtonAction += HandleTutorialButtonButtonAction;
			this.ScoresButton.ButtonAction += HandleScoresButtonButtonAction;
			this.CreditsButton.ButtonAction += HandleCreditsButtonButtonAction;
			
			this.RootWidget.AddChildLast(this.PlayButton);
			this.RootWidget.AddChildLast(this.OptionsButton);
			this.RootWidget.AddChildLast(this.ScoresButton);
			this.RootWidget.AddChildLast(this.AchievementsButton);
			this.RootWidget.AddChildLast(this.TutorialButton);
			this.RootWidget.AddChildLast(this.CreditsButton);
			
			// Runs only after all eight children are added, so the background and title pass
			// through ResizeUI along with the buttons.
			foreach(Widget widget in this.RootWidget.Children){
				Utilities.ResizeUI(widget);
			}
		}
		
		void HandleCreditsButtonButtonAction (object sender, TouchEventArgs e)
		{
			// A new popup is built on every press, with its own show and hide effects.
			Dialog dialog = new CreditsPopup();
			
			// Slides in from the left with ease-out over 400, and hides using a tilt-drop effect.
			dialog.ShowEffect = new SlideInEffect(dialog, 400.0f, FourWayDirection.Left, SlideInEffectInterpolator.EaseOut);
			dialog.HideEffect = new TiltDropEffect();
			
			dialog.Show();
		}

		void HandleScoresButtonButtonAction (object sender, TouchEventArgs e)
		{
			// The sound is started before the scene switch, using the one shared player.
			sound.Play();
			// The false argument is passed as it stands; Options is built the same way.
			ScoresScene scene = new ScoresScene(false);
			// Switches directly, with no transition argument, unlike the Play handler.
			UISystem.SetScene(scene);
		}

		void HandleTutorialButtonButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			Tutorial scene = new Tutorial();
			UISystem.SetScene(scene);
		}

		void HandleAchievementsButtonButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			Achievements scene = new Achievements();
			UISystem.SetScene(scene);
		}

		void HandleOptionsButtonButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			Options scene = new Options(false);
			UISystem.SetScene(scene);
		}

		void HandlePlayButtonButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			// The global mode is set before GameSelectScene is built, so the mode is already
			// Classic when that scene's constructor runs.
			Globals.currentGameMode = GameMode.Classic;
			GameSelectScene scene = new GameSelectScene();
			// Play is the only handler that passes a transition: a 200 ease-out cross-fade with
			// NextSceneFront turned off.
			CrossFadeTransition transition = new CrossFadeTransition(200.00f, CrossFadeTransitionInterpolator.EaseOut);
        	transition.NextSceneFront = false;
			UISystem.SetScene(scene, transition);
			
		}
	}
}
