/*
 * Shows the end-of-game results screen. The constructor builds the background, a lifeline progress
 * bar, three buttons and six labels at fixed 960x544 design positions. The caller must then call
 * SetValues to fill in the stats, add the run's coins and score to Globals.gameSettings and update
 * that mode's high-score table. Each frame OnUpdate runs UpdateLifelineBar, which grows the bar
 * one unit at a time toward its target; when the bar is full it grants a lifeline and restarts
 * from what is left. The buttons play a click sound and then swap or push a scene, and the Play
 * Again and Main Menu buttons also save the settings.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;

namespace Underline
{
	public class GameOver : Scene
	{
		/// <summary>
		/// Points of LifelineUnlockTotal needed for one extra lifeline. It is a float, so every
		/// division by it below is a float division even though the total is converted to int when
		/// subtracted.
		/// </summary>
		private const float LIFELINEUNLOCKTARGET = 80000;
		private LayoutOrientation _currentLayoutOrientation;
		public float timePlayed =0;
		public int score = 0;
		public List<string> wordsPlayed;
		public int coinsEarned;
		
		Sce.PlayStation.HighLevel.UI.ImageBox bgd;
		Sce.PlayStation.HighLevel.UI.ImageBox lifelineBar;
		/// <summary>
		/// Width the lifeline bar is animating toward. SetValues sets it and UpdateLifelineBar
		/// resets it; it is clamped to the full bar width lifelineBarSize.X.
		/// </summary>
		float newLifelineWidth;
		Sce.PlayStation.HighLevel.UI.Label lifelineTotal;
		Sce.PlayStation.HighLevel.UI.Label lifelineTarget;
		Sce.PlayStation.HighLevel.UI.Button ScoresBtn;
		Sce.PlayStation.HighLevel.UI.Button PlayAgainBtn;
		Sce.PlayStation.HighLevel.UI.Button BackToMenuBtn;
		Sce.PlayStation.HighLevel.UI.Label timePlayedLabel;
		Sce.PlayStation.HighLevel.UI.Label longestWordLabel;
		Sce.PlayStation.HighLevel.UI.Label scoreLabel;
		Sce.PlayStation.HighLevel.UI.Label wordsPerMinLabel;
		Sce.PlayStation.HighLevel.UI.Label coinsEarnedLabel;
		
		/// <summary>
		/// Full size of the lifeline bar, taken after Utilities.ResizeUI. All lifeline widths are
		/// fractions of lifelineBarSize.X.
		/// </summary>
		Vector2 lifelineBarSize;

		private float timeLastBarUpdate;
		
		/// <summary>
		/// Set by the constructor, so it refers to the most recently constructed results screen.
		/// </summary>
		public static GameOver Instance;
		private SoundPlayer sound;

		void InitializeWidget ()
		{
			InitializeWidget (LayoutOrientation.Horizontal);
		}

		void InitializeWidget(LayoutOrientation orientation)
		{
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}

		/// <summary>
		/// Vertical swaps the design dimensions to 544x960. Any other value, including the default
		/// Horizontal from InitializeWidget(), gives 960x544.
		/// </summary>
		public void SetWidgetLayout( LayoutOrientation orientation )
		{
			switch( orientation )
			{
			case LayoutOrientation.Vertical:
			{
				DesignWidth = 544.0f;
				DesignHeight = 960.0f;
				break;
			}
			default:
			{
				DesignWidth = 960.0f;
				DesignHeight = 544.0f;
				break;
			}
			}
			_currentLayoutOrientation = orientation;
		}

		public void UpdateLanguage()
		{
		}

		private void onShowing(object sender, EventArgs e)
		{
			switch(_currentLayoutOrientation)
			{
			case LayoutOrientation.Horizontal:
			{
				break;
			}
			case LayoutOrientation.Vertical:
			{
				break;
			}
			}
		}

		private void onShown(object sender, EventArgs e)
		{
			switch(_currentLayoutOrientation)
			{
			case LayoutOrientation.Horizontal:
			{
				break;
			}
			case LayoutOrientation.Vertical:
			{
				break;
			}
			}
		}

		public GameOver ()
		{
			// Assigned before any widget is built, so Instance is already set while the rest of
			// the constructor runs.
			Instance = this;
			InitializeWidget();

			var tempSound = new Sound("/Application/assets/Sounds/button-click.wav");
			sound = tempSound.CreatePlayer();
			// The volume is read once, here. Changing SfxVolume later does not affect this player.
			sound.Volume = Globals.gameSettings.SfxVolume;

			#region bgd
			bgd = new Sce.PlayStation.HighLevel.UI.ImageBox();

			// Background
			bgd.Name = "Background";
			bgd.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/bg-gameover.png");
			bgd.SetPosition(0.0f, 0.0f);
			bgd.SetSize(960.0f, 544.0f);
			bgd.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			bgd.Visible = true;
			#endregion

			#region lifelineBar
			lifelineBar = new Sce.PlayStation.HighLevel.UI.ImageBox();

			lifelineBar.Name = "Background";
			lifelineBar.Image = new Sce.PlayStation.HighLevel.UI.ImageAsset("/Application/assets/UI/GameOver/gameover-slider.png");
			lifelineBar.SetPosition(76.0f, 104.0f);
			lifelineBar.SetSize(72.0f, 12.0f);
			lifelineBar.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			lifelineBar.Visible = true;
			// With a MiddleLeft pivot the left edge stays fixed, so SetSize only stretches the bar
			// to the right as its width grows.
			lifelineBar.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleLeft;
			#endregion

			#region PlayAgainBtn
			PlayAgainBtn = new Sce.PlayStation.HighLevel.UI.Button();
			
			// PlayAgainBtn
			PlayAgainBtn.Name = "PlayAgainBtn";
			#endregion
			#region BackToMenuBtn
			BackToMenuBtn = new Sce.PlayStation.HighLevel.UI.Button();
			
			// BackToMenuBtn
			BackToMenuBtn.Name = "BackToMenuBtn";
			#endregion
			#region ScoresBtn
			ScoresBtn = new Sce.PlayStation.HighLevel.UI.Button();
			
			// ScoresBtn
			ScoresBtn.Name = "ScoresBtn";
			#endregion

			#region PlayAgainBtn
			PlayAgainBtn.IconImage = null;
			PlayAgainBtn.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			PlayAgainBtn.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Common/btn-play-off.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Common/btn-play-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0,0,0,0),
			};
			PlayAgainBtn.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
			PlayAgainBtn.SetPosition(642.0f, 440.0f);
			PlayAgainBtn.SetSize(122.0f, 147.0f);
			PlayAgainBtn.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			PlayAgainBtn.Visible = true;
			#endregion
			#region BackToMenuBtn
			BackToMenuBtn.IconImage = null;
			BackToMenuBtn.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			BackToMenuBtn.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Common/btn-mainmenu-off.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Common/btn-mainmenu-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0,0,0,0),
			};
			BackToMenuBtn.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
			BackToMenuBtn.SetPosition(480.0f, 440.0f);
			BackToMenuBtn.SetSize(148.0f, 147.0f);
			BackToMenuBtn.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			BackToMenuBtn.Visible = true;
			#endregion
			#region ScoresBtn
			ScoresBtn.IconImage = null;
			ScoresBtn.Style = Sce.PlayStation.HighLevel.UI.ButtonStyle.Custom;
			ScoresBtn.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Common/btn-scores-off.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Common/btn-scores-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0,0,0,0),
			};
			ScoresBtn.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
			ScoresBtn.SetPosition(318.0f, 440.0f);
			ScoresBtn.SetSize(129.0f, 147.0f);
			ScoresBtn.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			ScoresBtn.Visible = true;
			#endregion

			var generalFont = new Sce.PlayStation.HighLevel.UI.UIFont("/Application/assets/OpenSans-Regular.ttf", 36, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			var coinsEarnedFont = new Sce.PlayStation.HighLevel.UI.UIFont("/Application/assets/OpenSans-Regular.ttf", 30, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			var lifelineFont = new Sce.PlayStation.HighLevel.UI.UIFont("/Application/assets/OpenSans-Regular.ttf", 26, Sce.PlayStation.Core.Imaging.FontStyle.Regular);

			#region coinsEarnedLabel
			coinsEarnedLabel = new Sce.PlayStation.HighLevel.UI.Label();
			
			coinsEarnedLabel.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
			coinsEarnedLabel.SetPosition(855.0f, 104.0f);
			coinsEarnedLabel.SetSize(200.0f, 60.0f);
			coinsEarnedLabel.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			coinsEarnedLabel.Font = coinsEarnedFont;
			coinsEarnedLabel.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			coinsEarnedLabel.Text = "0";
			#endregion
			#region lifelineTotal
			lifelineTotal = new Sce.PlayStation.HighLevel.UI.Label();
			
			lifelineTotal.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
			lifelineTotal.SetPosition(112.0f, 88.0f);
			lifelineTotal.SetSize(200.0f, 50.0f);
			lifelineTotal.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			lifelineTotal.Font = lifelineFont;
			lifelineTotal.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			lifelineTotal.Text = "0";
			#endregion
			#region lifelineTarget
			lifelineTarget = new Sce.PlayStation.HighLevel.UI.Label();
			
			lifelineTarget.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
			lifelineTarget.SetPosition(112.0f, 125.0f);
			lifelineTarget.SetSize(200.0f, 50.0f);
			lifelineTarget.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			lifelineTarget.Font = lifelineFont;
			lifelineTarget.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Center;
			// Shows the constant as the points goal beside the running total in lifelineTotal.
			lifelineTarget.Text = LIFELINEUNLOCKTARGET.ToString();
			#endregion
			#region timePlayedLabel
			timePlayedLabel = new Sce.PlayStation.HighLevel.UI.Label();
			
			timePlayedLabel.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
			timePlayedLabel.SetPosition(360.0f, 220.0f);
			timePlayedLabel.SetSize(200.0f, 60.0f);
			timePlayedLabel.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			timePlayedLabel.Font = generalFont;
			timePlayedLabel.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Left;
			timePlayedLabel.Text = "";
			#endregion
			#region scoreLabel
			scoreLabel = new Sce.PlayStation.HighLevel.UI.Label();
			
			scoreLabel.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
			scoreLabel.SetPosition(840.0f, 220.0f);
			scoreLabel.SetSize(200.0f, 60.0f);
			scoreLabel.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			scoreLabel.Font = generalFont;
			scoreLabel.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Left;
			scoreLabel.Text = "";
			#endregion
			#region longestWordLabel
			longestWordLabel = new Sce.PlayStation.HighLevel.UI.Label();
			
			longestWordLabel.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
			longestWordLabel.SetPosition(360.0f, 313.0f);
			longestWordLabel.SetSize(200.0f, 60.0f);
			longestWordLabel.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			longestWordLabel.Font = generalFont;
			longestWordLabel.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Left;
			// The placeholder stays if SetValues gets an empty word list, because that method only
			// writes this label and wordsPerMinLabel when at least one word was played.
			longestWordLabel.Text = "---";
			#endregion
			#region wordsPerMinLabel
			wordsPerMinLabel = new Sce.PlayStation.HighLevel.UI.Label();
			
			wordsPerMinLabel.PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
			wordsPerMinLabel.SetPosition(840.0f, 313.0f);
			wordsPerMinLabel.SetSize(200.0f, 60.0f);
			wordsPerMinLabel.Anchors = Sce.PlayStation.HighLevel.UI.Anchors.None;
			wordsPerMinLabel.Font = generalFont;
			wordsPerMinLabel.HorizontalAlignment = Sce.PlayStation.HighLevel.UI.HorizontalAlignment.Left;
			wordsPerMinLabel.Text = "---";
			#endregion

			PlayAgainBtn.ButtonAction += HandlePlayAgainBtnButtonAction;
			ScoresBtn.ButtonAction += HandleScoresBtnButtonAction;
			BackToMenuBtn.ButtonAction += HandleBackToMenuBtnButtonAction;

			// Children are added in stacking order. The background goes first so all the other
			// widgets are drawn over it.
			RootWidget.AddChildLast(bgd);

			RootWidget.AddChildLast(lifelineBar);
			RootWidget.AddChildLast(ScoresBtn);
			RootWidget.AddChildLast(BackToMenuBtn);
			RootWidget.AddChildLast(PlayAgainBtn);
			RootWidget.AddChildLast(timePlayedLabel);
			RootWidget.AddChildLast(longestWordLabel);
			RootWidget.AddChildLast(scoreLabel);
			RootWidget.AddChildLast(wordsPerMinLabel);
			RootWidget.AddChildLast(coinsEarnedLabel);
			RootWidget.AddChildLast(lifelineTarget);
			RootWidget.AddChildLast(lifelineTotal);

			foreach (var widget in RootWidget.Children)
			{
				Utilities.ResizeUI(widget);
			}

			// Stores the bar's size after ResizeUI, so the lifeline calculations use the scaled
			// width and not the 72-unit design width.
			lifelineBarSize = new Vector2(lifelineBar.Width, lifelineBar.Height);
		}

		/// <summary>
		/// Called once per frame. The first branch grows the bar by one unit until it reaches
		/// newLifelineWidth; because of the whole-unit steps it can end up to one unit past a
		/// fractional target. The second branch runs only when the target was the full bar. If the
		/// total has reached the goal, it spends one goal's worth of points on a lifeline. It then
		/// sets a new target from the remaining points and empties the bar so it refills from zero.
		/// If the remainder is still at least the goal, the target clamps to full again and the
		/// cycle grants another lifeline. The last branch saves the settings on every frame once
		/// the bar rests at a partial target.
		/// </summary>
		public void UpdateLifelineBar()
		{
			if (lifelineBar.Width < newLifelineWidth)
			{
				float tempWidth = lifelineBar.Width + 1;
				lifelineBar.SetSize(tempWidth, lifelineBarSize.Y);
				// The crop matches the new width, so the slider image is revealed from the left
				// instead of being stretched.
				lifelineBar.CropArea = new ImageRect(0, 0, (int)tempWidth, (int)lifelineBarSize.Y);
			}
			else if (newLifelineWidth == lifelineBarSize.X)
			{
				if (Globals.gameSettings.LifelineUnlockTotal >= LIFELINEUNLOCKTARGET)
				{
					Globals.gameSettings.LifelineUnlockTotal -= (int)LIFELINEUNLOCKTARGET;
					Globals.gameSettings.Lifelines += 1;
					Globals.notificationSystem.CreateNotification("lifeline-notification-on.png", "Lifeline Unlocked!", new Vector2(480, 0));
				}

				// Example with a full width of 72: a total of 90000 drops to 10000 after the
				// unlock, so the new target is 10000 / 80000 × 72 = 9.
				newLifelineWidth = (Globals.gameSettings.LifelineUnlockTotal / LIFELINEUNLOCKTARGET) * lifelineBarSize.X;
				if (newLifelineWidth > lifelineBarSize.X)
				{
					newLifelineWidth = lifelineBarSize.X;
				}
				// The bar restarts at zero width, and the first branch then grows it toward the
				// new target on the following frames.
				lifelineBar.SetSize(0, lifelineBarSize.Y);
				lifelineBar.CropArea = new ImageRect(0, 0, 0, (int)lifelineBarSize.Y);
				lifelineTotal.Text = Globals.gameSettings.LifelineUnlockTotal.ToString();
			}
			else
			{
				Globals.gameSettings.Save();
			}
		}

		protected override void OnUpdate(float elapsedTime)
		{
			base.OnUpdate(elapsedTime);
			UpdateLifelineBar();
		}

		/// <summary>
		/// wordsPlayed is the same list reference SetValues received, so Clear empties the caller's
		/// list too. This handler needs SetValues to have run first, or wordsPlayed is null.
		/// </summary>
		void HandleBackToMenuBtnButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			Globals.gameSettings.Save();
			wordsPlayed.Clear();
			UISystem.SetScene(new MainMenu());
		}

		void HandleScoresBtnButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			// Both scene transitions are cleared before the push. This screen stays on the scene
			// stack under the scores scene, so nothing is saved or cleared here.
			UISystem.ScenePushTransition = null;
			UISystem.ScenePopTransition = null;
			ScoresScene scoresScene = new ScoresScene(true);
			PushTransition tempTransition = new PushTransition(0.25f, FourWayDirection.Down, PushTransitionInterpolator.EaseOutQuad);
			UISystem.PushScene(scoresScene);
		}
		
		void HandlePlayAgainBtnButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			Globals.gameSettings.Save();
			wordsPlayed.Clear();
			// Uses Globals.currentGameMode to choose the next scene. SetValues uses
			// GameScene.Instance.chosenGameMode instead.
			if (Globals.currentGameMode == GameMode.Wordsearch)
			{
				UISystem.SetScene(new Loading());
			}
			else
				UISystem.SetScene(new WeaponSelectScene());
		}

		/// <summary>
		/// Must be called once after construction and before the player can press Play Again or
		/// Main Menu. It stores the run results, fills the labels, sets up the lifeline bar
		/// animation and changes the persistent coins, lifeline points and high scores. Calling it
		/// twice would add the coins and score twice.
		/// </summary>
		public void SetValues(float timePlayed, int score, List<string> wordsPlayed, int coinsEarned)
		{
			this.timePlayed = timePlayed;
			this.score = score;
			this.wordsPlayed = wordsPlayed;
			this.coinsEarned = coinsEarned;

			TimeSpan time = TimeSpan.FromSeconds(timePlayed);
			// Shows whole minutes, seconds and hundredths. For example, 125.37 s gives
			// TotalMinutes 2, Seconds 5 and Milliseconds 370 / 10 = 37, so the label reads
			// "02:05:37".
			timePlayedLabel.Text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)time.TotalMinutes, time.Seconds, time.Milliseconds / 10);
			scoreLabel.Text = score.ToString();

			if (wordsPlayed.Count > 0)
			{
				// The int count is divided by a float, so the result is fractional before the
				// cast. For example, 12 words in 90 s gives 12 / 1.5 = 8.
				int wordsPerMin = (int)(wordsPlayed.Count / (timePlayed / 60));
				int wordIndex = 0;
				int lengthOfWord = 0;
				for (int i = 0; i < wordsPlayed.Count; i++)
				{
					// The strict comparison keeps the first of several words that share the
					// longest length.
					if (wordsPlayed[i].Length > lengthOfWord)
					{
						lengthOfWord = wordsPlayed[i].Length;
						wordIndex = i;
					}
				}
				longestWordLabel.Text = wordsPlayed[wordIndex];
				wordsPerMinLabel.Text = wordsPerMin.ToString();
			}
			
			// The starting width uses the total before this run's score is added, and the target
			// adds the score. For example, with a width of 72, a total of 70000 and a score of
			// 20000, the bar starts at 63 and the target is 90000 / 80000 × 72 = 81, clamped to
			// 72. UpdateLifelineBar then animates from 63 to 72 and grants the lifeline.
			float currentLifelineWidth = (Globals.gameSettings.LifelineUnlockTotal / LIFELINEUNLOCKTARGET) * lifelineBarSize.X;
			lifelineBar.SetSize(currentLifelineWidth, lifelineBarSize.Y);
			lifelineBar.CropArea = new ImageRect(0, 0, (int)currentLifelineWidth, (int)lifelineBarSize.Y);
			newLifelineWidth = ((Globals.gameSettings.LifelineUnlockTotal + score) / LIFELINEUNLOCKTARGET) * lifelineBarSize.X;
			if (newLifelineWidth > lifelineBarSize.X)
			{
				newLifelineWidth = lifelineBarSize.X;
			}
			coinsEarnedLabel.Text = coinsEarned.ToString();

			Globals.gameSettings.CoinsTotal += coinsEarned;
			// Added only after the widths above are computed. Doing it first would make the
			// starting width already include this run's score.
			Globals.gameSettings.LifelineUnlockTotal += score;
			lifelineTotal.Text = Globals.gameSettings.LifelineUnlockTotal.ToString();

			if (GameScene.Instance.chosenGameMode == GameMode.Classic)
			{
				// Slot 9 is treated as the lowest entry of a ten-slot table kept in descending
				// order. The score replaces it only if it is higher, and the sort then moves the
				// score into its rank. For example, if the lowest entry is 500 and the score is
				// 800, slot 9 becomes 800 and rises above any lower entries. A score at or below
				// 500 leaves the table unchanged.
				Globals.gameSettings.HighscoresClassic[9] = Math.Max(Globals.gameSettings.HighscoresClassic[9], score);
				Array.Sort(Globals.gameSettings.HighscoresClassic, (int a, int b) => {return b - a;});
			}
			else if (GameScene.Instance.chosenGameMode == GameMode.TimeAttack)
			{
				Globals.gameSettings.HighscoresTimeAttack[9] = Math.Max(Globals.gameSettings.HighscoresTimeAttack[9], score);
				Array.Sort(Globals.gameSettings.HighscoresTimeAttack, (int a, int b) => {return b - a;});
			}
			else if (GameScene.Instance.chosenGameMode == GameMode.Wordsearch)
			{
				Globals.gameSettings.HighscoresWordsearch[9] = Math.Max(Globals.gameSettings.HighscoresWordsearch[9], score);
				Array.Sort(Globals.gameSettings.HighscoresWordsearch, (int a, int b) => {return b - a;});
			}
		}
	}
}
