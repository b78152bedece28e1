/*
 * Builds and runs the end-of-match screen for a two-player pass-and-play game. The constructor
 * lays out every widget at fixed 960x544 design coordinates, picks the winner banner from
 * GameScene.Instance.passNPlayState, and leaves the stat labels blank. SetValues must then be
 * called to fill in each player's time, score and longest word, and it keeps references to both
 * word lists. Either button plays a click, saves Globals.gameSettings, clears both lists and
 * switches scenes, so a button must not be pressed before SetValues has run.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Imaging;

namespace Underline
{
	/// <summary>
	/// Each of the two stat columns is three labels with the same layout: player 1 is centred at x
	/// 475 and player 2 at x 710, with rows at y 265 (longest word), 355 (score) and 440 (time
	/// left).
	/// </summary>
	public class GameOverP2P : Scene
	{
		/// <summary>
		/// The public stat fields are only written by SetValues; the constructor leaves them at
		/// their defaults.
		/// </summary>
		public float timeLeftP1;
		public float timeLeftP2;
		
		public int scoreP1;
		public int scoreP2;
		
		/// <summary>
		/// These hold the caller's own list objects, not copies, so the Clear calls in the button
		/// handlers empty the lists the caller passed in.
		/// </summary>
		public List<string> wordsPlayedP1;
		public List<string> wordsPlayedP2;
		
		private ImageBox bgd;
		private ImageBox winnerTitle;
		private Button PlayAgainBtn;
		private Button BackToMenuBtn;
		private Label timeLeftP1Label;
		private Label timeLeftP2Label;
		private Label longestWordP1Label;
		private Label longestWordP2Label;
		private Label scoreP1Label;
		private Label scoreP2Label;
		
		/// <summary>
		/// Points to the most recently constructed instance; each new GameOverP2P overwrites it.
		/// </summary>
		public static GameOverP2P Instance;
		
		/// <summary>
		/// A single player shared by both buttons; its volume is read once at construction, so a
		/// later change to SfxVolume does not reach it.
		/// </summary>
		private SoundPlayer sound;
		
		/// <summary>
		/// GameScene.Instance must already exist, because the winner banner is chosen from its
		/// state.
		/// </summary>
		public GameOverP2P() : base()
		{
			Instance = this;
			
			this.InitializeWidget();
			
			Sound btnSound;
			btnSound = new Sound("/Application/assets/Sounds/button-click.wav");	
			sound = btnSound.CreatePlayer();
			sound.Volume = Globals.gameSettings.SfxVolume;
			
			bgd = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
			this.bgd.Name = "Background";
			this.bgd.Image =  new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/bg-p2p.png");
			this.bgd.SetPosition(0f, 0f);
			this.bgd.SetSize(960f, 544f);
			this.bgd.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
			this.bgd.Visible = true;
			
			winnerTitle = new global::Sce.PlayStation.HighLevel.UI.ImageBox();
			this.winnerTitle.Name = "winnerTitle";
			// If the state is neither player1Won nor player2Won, no image is assigned and the
			// banner box stays empty.
			if(GameScene.Instance.passNPlayState == GameScene.PassNPlayState.player1Won)
			{
				this.winnerTitle.Image = new ImageAsset("/Application/assets/UI/GameOver/player-1-wins.png");
			}
			else if(GameScene.Instance.passNPlayState == GameScene.PassNPlayState.player2Won)
			{
				this.winnerTitle.Image = new ImageAsset("/Application/assets/UI/GameOver/player-2-wins.png");
			}
			// With a MiddleCenter pivot, SetPosition places the widget's centre, so x 480 centres
			// the 543-wide banner on the 960-wide design screen.
			this.winnerTitle.PivotType = PivotType.MiddleCenter;
			this.winnerTitle.SetPosition(480f, 80f);
			this.winnerTitle.SetSize(543f, 105f);
			this.winnerTitle.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
			this.winnerTitle.Visible = true;
			
			this.PlayAgainBtn = new global::Sce.PlayStation.HighLevel.UI.Button();
			this.PlayAgainBtn.Name = "PlayAgainBtn";
			this.BackToMenuBtn = new global::Sce.PlayStation.HighLevel.UI.Button();
			this.BackToMenuBtn.Name = "BackToMenuBtn";
			this.PlayAgainBtn.IconImage = null;
			this.PlayAgainBtn.Style = global::Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.PlayAgainBtn.CustomImage = new global::Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings() {
				BackgroundNormalImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Common/btn-play-notext-off.png"),
				BackgroundPressedImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Common/btn-play-notext-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0,0,0,0)
			};
			this.PlayAgainBtn.PivotType = PivotType.MiddleCenter;
			// Play Again is centred near the right edge and Back to Menu near the left edge, both
			// at about y 104.
			this.PlayAgainBtn.SetPosition(859f, 105f);
			this.PlayAgainBtn.SetSize(122f, 108f);
			this.PlayAgainBtn.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
			this.PlayAgainBtn.Visible = true;
			this.BackToMenuBtn.IconImage = null;
			this.BackToMenuBtn.Style = global::Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			this.BackToMenuBtn.CustomImage = new global::Sce.PlayStation.HighLevel.UI.CustomButtonImageSettings() {
				BackgroundNormalImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Achievements/btn-mainmenu-notext-off.png"),
				BackgroundPressedImage = new global::Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/Achievements/btn-mainmenu-notext-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0,0,0,0)
			};
			this.BackToMenuBtn.PivotType = PivotType.MiddleCenter;
			this.BackToMenuBtn.SetPosition(99f, 103f);
			this.BackToMenuBtn.SetSize(102f, 102f);
			this.BackToMenuBtn.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
			this.BackToMenuBtn.Visible = true;
			
			UIFont font = new UIFont("/Application/assets/OpenSans-Regular.ttf", 36, FontStyle.Regular);
			UIFont font30 = new UIFont("/Application/assets/OpenSans-Regular.ttf", 30, FontStyle.Regular);
			UIFont font26 = new UIFont("/Application/assets/OpenSans-Regular.ttf", 26, FontStyle.Regular);
			
			// A timer or score label starts with empty text and a longest-word label starts with
			// "---"; SetValues replaces the first two, and only replaces "---" when that player's
			// list is non-empty.
			this.timeLeftP1Label = new global::Sce.PlayStation.HighLevel.UI.Label();
			this.timeLeftP1Label.PivotType = PivotType.MiddleCenter;
			this.timeLeftP1Label.SetPosition(475, 440f);
			this.timeLeftP1Label.SetSize(200f,60f);
			this.timeLeftP1Label.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
			this.timeLeftP1Label.Font = font;
			this.timeLeftP1Label.HorizontalAlignment = global::Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			this.timeLeftP1Label.Text = "";
			
			this.scoreP1Label = new global::Sce.PlayStation.HighLevel.UI.Label();
			this.scoreP1Label.PivotType = PivotType.MiddleCenter;
			this.scoreP1Label.SetPosition(475, 355f);
			this.scoreP1Label.SetSize(200f,60f);
			this.scoreP1Label.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
			this.scoreP1Label.Font = font;
			this.scoreP1Label.HorizontalAlignment = global::Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			this.scoreP1Label.Text = "";	
			
			this.longestWordP1Label = new global::Sce.PlayStation.HighLevel.UI.Label();
			this.longestWordP1Label.PivotType = PivotType.MiddleCenter;
			this.longestWordP1Label.SetPosition(475, 265f);
			this.longestWordP1Label.SetSize(200f,60f);
			this.longestWordP1Label.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
			this.longestWordP1Label.Font = font;
			this.longestWordP1Label.HorizontalAlignment = global::Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			this.longestWordP1Label.Text = "---";
			
			
			this.timeLeftP2Label = new global::Sce.PlayStation.HighLevel.UI.Label();
			this.timeLeftP2Label.PivotType = PivotType.MiddleCenter;
			this.timeLeftP2Label.SetPosition(710, 440f);
			this.timeLeftP2Label.SetSize(200f,60f);
			this.timeLeftP2Label.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
			this.timeLeftP2Label.Font = font;
			this.timeLeftP2Label.HorizontalAlignment = global::Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			this.timeLeftP2Label.Text = "";
			
			this.scoreP2Label = new global::Sce.PlayStation.HighLevel.UI.Label();
			this.scoreP2Label.PivotType = PivotType.MiddleCenter;
			this.scoreP2Label.SetPosition(710, 355f);
			this.scoreP2Label.SetSize(200f,60f);
			this.scoreP2Label.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
			this.scoreP2Label.Font = font;
			this.scoreP2Label.HorizontalAlignment = global::Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			this.scoreP2Label.Text = "";	
			
			this.longestWordP2Label = new global::Sce.PlayStation.HighLevel.UI.Label();
			this.longestWordP2Label.PivotType = PivotType.MiddleCenter;
			this.longestWordP2Label.SetPosition(710, 265f);
			this.longestWordP2Label.SetSize(200f,60f);
			this.longestWordP2Label.Anchors = global::Sce.PlayStation.HighLevel.UI.Anchors.None;
			this.longestWordP2Label.Font = font;
			this.longestWordP2Label.HorizontalAlignment = global::Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			this.longestWordP2Label.Text = "---";
			
			// Handlers are attached before the widgets join the tree, so a button can act as soon
			// as it is shown.
			this.PlayAgainBtn.ButtonAction += new global::System.EventHandler<global::Sce.PlayStation.HighLevel.UI.TouchEventArgs>(this.HandlePlayAgainBtnButtonAction);
			this.BackToMenuBtn.ButtonAction += new global::System.EventHandler<global::Sce.PlayStation.HighLevel.UI.TouchEventArgs>(this.HandleBackToMenuBtnButtonAction);
			// The background is added first and the banner last, so the banner and labels stack
			// over the background image.
			this.RootWidget.AddChildLast(this.bgd);
			this.RootWidget.AddChildLast(this.BackToMenuBtn);
			this.RootWidget.AddChildLast(this.PlayAgainBtn);
			this.RootWidget.AddChildLast(this.timeLeftP1Label);
			this.RootWidget.AddChildLast(this.longestWordP1Label);
			this.RootWidget.AddChildLast(this.scoreP1Label);
			this.RootWidget.AddChildLast(this.timeLeftP2Label);
			this.RootWidget.AddChildLast(this.longestWordP2Label);
			this.RootWidget.AddChildLast(this.scoreP2Label);
			this.RootWidget.AddChildLast(this.winnerTitle);
			// This runs after every AddChildLast, so each top-level widget, including the last one
			// added, is resized once.
			foreach(Widget child in this.RootWidget.Children) 
			{			
				Utilities.ResizeUI(child);
			}
		}
		
		/// <summary>
		/// Requires SetValues to have run first: wordsPlayedP1 and wordsPlayedP2 are only assigned
		/// there.
		/// </summary>
		private void HandleBackToMenuBtnButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			// Settings are saved before the scene changes so that they persist whichever button is
			// used.
			Globals.gameSettings.Save();
			wordsPlayedP1.Clear();
			wordsPlayedP2.Clear();	
			// Goes to a freshly built main menu instead of reusing an existing instance.
			UISystem.SetScene(new MainMenu());
		}
		
		/// <summary>
		/// Same steps as the menu button, except that a new Loading scene is started for another
		/// round.
		/// </summary>
		private void HandlePlayAgainBtnButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			Globals.gameSettings.Save();
			wordsPlayedP1.Clear();
			wordsPlayedP2.Clear();
			UISystem.SetScene(new Loading());
		}
		
		/// <summary>
		/// Fills in the labels from both players' final stats; call once after construction and
		/// before any button press.
		/// </summary>
		public void SetValues(float timeLeftP1, int scoreP1, List<string> wordsPlayedP1,float timeLeftP2, int scoreP2, List<string> wordsPlayedP2)
		{
			this.timeLeftP1 = timeLeftP1;
			this.scoreP1 = scoreP1;
			this.wordsPlayedP1 = wordsPlayedP1;
			this.timeLeftP2 = timeLeftP2;
			this.scoreP2 = scoreP2;
			this.wordsPlayedP2 = wordsPlayedP2;
			
			// The time is shown as minutes, seconds and hundredths: 75.5 seconds gives
			// TotalMinutes 1.258, cast to 1, Seconds 15 and Milliseconds 500 divided by 10 equal
			// to 50, so the text is "01:15:50". D2 sets a minimum width, so 100 or more minutes
			// shows three digits.
			TimeSpan span = TimeSpan.FromSeconds(timeLeftP1);
			timeLeftP1Label.Text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalMinutes, span.Seconds, span.Milliseconds / 10);
			scoreP1Label.Text = scoreP1.ToString();
			
			span = TimeSpan.FromSeconds(timeLeftP2);
			timeLeftP2Label.Text =  string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalMinutes, span.Seconds, span.Milliseconds / 10);
			scoreP2Label.Text = scoreP2.ToString();
			
			// An empty list skips the search and leaves the label at "---".
			if( wordsPlayedP1.Count > 0 )
			{
				int longestWordIndex = 0;
				int longestWordLength = 0;
				for(int i = 0; i < wordsPlayedP1.Count; ++i)
				{
					// The comparison is strict, so among words of equal greatest length the
					// earliest one in the list is shown; for ["cat", "dog", "bird"] the result is
					// index 2, "bird".
					if(wordsPlayedP1[i].Length > longestWordLength)
					{
						longestWordLength = wordsPlayedP1[i].Length;
						longestWordIndex = i;
					}
				}			
				
				longestWordP1Label.Text = wordsPlayedP1[longestWordIndex];
			}
			
			if( wordsPlayedP2.Count > 0 )
			{
				int longestWordIndex = 0;
				int longestWordLength = 0;
				for(int i = 0; i < wordsPlayedP2.Count; ++i)
				{
					if(wordsPlayedP2[i].Length > longestWordLength)
					{
						longestWordLength = wordsPlayedP2[i].Length;
						longestWordIndex = i;
					}
				}				
				
				longestWordP2Label.Text = wordsPlayedP2[longestWordIndex];
			}
		}
	
		/// <summary>
		/// Vertical swaps the design size to 544x960; every other orientation, Horizontal included,
		/// uses 960x544.
		/// </summary>
		public void SetWidgetLayout (LayoutOrientation orientation)
		{
			switch (orientation) {
			case Sce.PlayStation.HighLevel.UI.LayoutOrientation.Vertical:
				this.DesignWidth = 544f;
				this.DesignHeight = 960f;
				break;
			default:
			    this.DesignWidth = 960f;
			    this.DesignHeight = 544f;
				break;
			}
			this._currentLayoutOrientation = orientation;
		}

		public void UpdateLanguage ()
		{

		}
		
		LayoutOrientation _currentLayoutOrientation;
	    
		/// <summary>
		/// Called from the constructor before any widget exists, so the design size is set to the
		/// horizontal 960x544 layout first.
		/// </summary>
		private void InitializeWidget ()
		{
			this.InitializeWidget(LayoutOrientation.Horizontal);
		}


		private void InitializeWidget (LayoutOrientation orientation)
		{
		    this.SetWidgetLayout(orientation);
			this.UpdateLanguage();
		}
		
		
		private void onShowing(object sender, EventArgs e)
		{
		}

		private void onShown(object sender, EventArgs e)
		{
		}
	}
}
