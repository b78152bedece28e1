/*
 * Builds the game-mode menu: a background, a header image, four image buttons, each with a grey
 * word-wrapped description label beneath it, and one click sound. The constructor first creates
 * the background through InitializeWidget, then the header, buttons and labels, adds them all to
 * RootWidget, and passes every child to Utilities.ResizeUI. Each button handler plays the click,
 * stores the chosen mode in Globals.currentGameMode and switches UISystem to the next scene.
 * Classic and Time Attack go to WeaponSelectScene; Wordsearch and Pass'n'Play go straight to
 * Loading.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Audio;
namespace Underline
{
	public class GameSelectScene : Scene
	{
	/// <summary>
	/// One player shared by all four button handlers. Its volume is read from
	/// Globals.gameSettings.SfxVolume only once, in the constructor.
	/// </summary>
	SoundPlayer sound;
		/// <summary>
		/// The parameterless overload always lays the scene out horizontally.
		/// </summary>
		private void InitializeWidget ()
		{
			InitializeWidget (LayoutOrientation.Horizontal);
		}
		/// <summary>
		/// Holds the orientation last passed to SetWidgetLayout; onShowing and onShown switch on
		/// it.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;
		/// <summary>
		/// Only Bgd is created here. Because the constructor calls this before building anything
		/// else, Bgd becomes the first child of RootWidget.
		/// </summary>
		private void InitializeWidget (LayoutOrientation orientation)
		{
			// Create the widget
			Bgd = new ImageBox ();
			Bgd.Name = "Bgd";
			Bgd.Image = new ImageAsset ("/Application/assets/UI/bg-blank.png");
			RootWidget.AddChildLast (Bgd);
			
			// SetWidgetLayout dereferences Bgd, so it must run after Bgd is created above.
			SetWidgetLayout (orientation);
			UpdateLanguage ();
		}

		private ImageBox Bgd;
		private Button Classic;
		private Button TimeTrial;
		private Button Wordsearch;
		private Button PassNPlay;
		private ImageBox header;
		/// <summary>
		/// Vertical sets a 544 by 960 design and shrinks the background to a 200 by 200 box at
		/// (353, 148). Any other value, Horizontal included, sets a 960 by 544 design with the
		/// background filling it from (0, 0). Only Bgd is placed here; the header, buttons and
		/// labels keep the fixed positions set in the constructor.
		/// </summary>
		public void SetWidgetLayout (LayoutOrientation orientation)
		{
			switch (orientation)
			{
				case LayoutOrientation.Vertical:
					DesignWidth = 544;
					DesignHeight = 960;
					Bgd.SetPosition (353f, 148f);
					Bgd.SetSize (200f, 200f);
					Bgd.Anchors = Anchors.None;
					Bgd.Visible = true;
					break;
				default:
					DesignWidth = 960;
					DesignHeight = 544;
					Bgd.SetPosition (0f, 0f);
					Bgd.SetSize (960f, 544f);
					Bgd.Anchors = Anchors.None;
					Bgd.Visible = true;
					break;
			}
			_currentLayoutOrientation = orientation;
		}

		/// <summary>
		/// Empty; InitializeWidget still calls it after layout.
		/// </summary>
		public void UpdateLanguage ()
		{
		}
		void onShowing (object sender, EventArgs e)
		{
			
			switch (_currentLayoutOrientation)
			{
			case LayoutOrientation.Vertical:
				break;
			default:
				break;
			}
		}
		void onShown (object sender, EventArgs e)
		{
			
			switch (_currentLayoutOrientation)
			{
			case LayoutOrientation.Vertical:
				break;
			default:
				break;
			}
		}
		private Label ClassicText;
		private Label TimeAttackText;
		private Label WordsearchText;
		private Label PassNPlayText;
		/// <summary>
		/// The order matters: InitializeWidget must run first so Bgd exists and sits first among
		/// the children. Handlers are attached before the widgets are added. Resizing runs last so
		/// it reaches every child.
		/// </summary>
		public GameSelectScene ()
		{
			// create our widgets
			InitializeWidget();
			
			// create sounds, set volumes
			Sound s = new Sound("/Application/assets/Sounds/button-click.wav");
			sound = s.CreatePlayer();
			sound.Volume = Globals.gameSettings.SfxVolume;
			
			Classic = new Button ();
			Classic.Name = "Classic";
			TimeTrial = new Button ();
			TimeTrial.Name = "TimeTrial";
			Wordsearch = new Button ();
			Wordsearch.Name = "Wordsearch";
			header = new ImageBox ();
			header.Name = "Header";
			header.Image = new ImageAsset ("/Application/assets/UI/GameSelect/header-gamemode.png");
			header.PivotType = PivotType.MiddleCenter;
			header.SetPosition (480f, 90f);
			header.SetSize (417f, 113f);
			header.Anchors = Anchors.None;
			header.Visible = true;
			
			// Custom style draws the off image normally and the on image while pressed. A zero
			// nine-patch margin leaves no fixed border, so the whole image stretches to the button
			// size.
			Classic.Style = ButtonStyle.Custom;
			Classic.CustomImage = new CustomButtonImageSettings ()
			{
				BackgroundNormalImage = new ImageAsset ("/Application/assets/UI/GameSelect/btn-gamemode-classic-off.png"),
				BackgroundPressedImage = new ImageAsset ("/Application/assets/UI/GameSelect/btn-gamemode-classic-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0)
			};
			// With a MiddleCenter pivot, SetPosition places the widget's centre. Classic is
			// centred at (140, 250) and its label at (140, 430) below it; the other columns follow
			// at x = 360, 600 and 820 across the 960-wide design.
			Classic.PivotType = PivotType.MiddleCenter;
			Classic.SetPosition (140f, 250f);
			Classic.SetSize (152f, 171f);
			Classic.Anchors = Anchors.None;
			Classic.Visible = true;
			// One 24-point font instance is shared by all four description labels.
			UIFont descriptionFont = new UIFont ("/Application/assets/OpenSans-Regular.ttf", 24, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			ClassicText = new Label ();
			ClassicText.Name = "ClassicText";
			ClassicText.PivotType = PivotType.MiddleCenter;
			ClassicText.SetPosition (140f, 430f);
			ClassicText.LineBreak = LineBreak.Word;
			// Each label gets a 180 by 200 box with word wrapping, so each description wraps onto
			// several centred lines under its button.
			ClassicText.LineGap = 0.5f;
			ClassicText.SetSize (180f, 200f);
			ClassicText.Anchors = Anchors.None;
			ClassicText.Font = descriptionFont;
			ClassicText.TextColor = new UIColor (0.5f, 0.5f, 0.5f, 1);
			ClassicText.HorizontalAlignment = HorizontalAlignment.Center;
			ClassicText.Text = "See how big a score you can get, making sure the tiles stay below the top of the screen.";

			
			TimeTrial.Style = ButtonStyle.Custom;
			TimeTrial.CustomImage = new CustomButtonImageSettings ()
			{
				BackgroundNormalImage = new ImageAsset ("/Application/assets/UI/GameSelect/btn-gamemode-timeattack-off.png"),
				BackgroundPressedImage = new ImageAsset ("/Application/assets/UI/GameSelect/btn-gamemode-timeattack-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0)
			};
			TimeTrial.PivotType = PivotType.MiddleCenter;
			TimeTrial.SetPosition (360f, 250f);
			TimeTrial.SetSize (147f, 170f);
			TimeTrial.Anchors = Anchors.None;
			TimeTrial.Visible = true;
			
			TimeAttackText = new Label ();
			TimeAttackText.Name = "TimeAttackText";
			TimeAttackText.PivotType = PivotType.MiddleCenter;
			TimeAttackText.SetPosition (360f, 430f);
			TimeAttackText.LineBreak = LineBreak.Word;
			TimeAttackText.LineGap = 0.5f;
			TimeAttackText.SetSize (180f, 200f);
			TimeAttackText.Anchors = Anchors.None;
			TimeAttackText.Font = descriptionFont;
			TimeAttackText.TextColor = new UIColor (0.5f, 0.5f, 0.5f, 1);
			TimeAttackText.HorizontalAlignment = HorizontalAlignment.Center;
			TimeAttackText.Text = "Similar to classic mode but the clock is always ticking, the longer the word the more seconds you put back on the clock.";
			
			Wordsearch.Style = ButtonStyle.Custom;
			Wordsearch.CustomImage = new CustomButtonImageSettings ()
			{
				BackgroundNormalImage = new ImageAsset ("/Application/assets/UI/GameSelect/btn-gamemode-wordsearch-off.png"),
				BackgroundPressedImage = new ImageAsset ("/Application/assets/UI/GameSelect/btn-gamemode-wordsearch-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0)
			};
			Wordsearch.PivotType = PivotType.MiddleCenter;
			Wordsearch.SetPosition (600f, 250f);
			Wordsearch.SetSize (152f, 171f);
			Wordsearch.Anchors = Anchors.None;
			Wordsearch.Visible = true;

			WordsearchText = new Label ();
			WordsearchText.Name = "WordsearchText";
			WordsearchText.PivotType = PivotType.MiddleCenter;
			WordsearchText.SetPosition (600f, 430f);
			WordsearchText.LineBreak = LineBreak.Word;
			WordsearchText.LineGap = 0.5f;
			WordsearchText.SetSize (180f, 200f);
			WordsearchText.Anchors = Anchors.None;
			WordsearchText.Font = descriptionFont;
			WordsearchText.TextColor = new UIColor (0.5f, 0.5f, 0.5f, 1);
			WordsearchText.HorizontalAlignment = HorizontalAlignment.Center;
			WordsearchText.Text = "You have 2 minutes to find as many words as you can in a full grid of letters, everytime you find a word new letters will be added.";

			PassNPlay = new Button ();
			PassNPlay.Name = "PassNPlay";
			PassNPlay.Style = ButtonStyle.Custom;
			PassNPlay.CustomImage = new CustomButtonImageSettings ()
			{
				BackgroundNormalImage = new ImageAsset ("/Application/assets/UI/GameSelect/btn-gamemode-passplay-off.png"),
				BackgroundPressedImage = new ImageAsset ("/Application/assets/UI/GameSelect/btn-gamemode-passplay-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin (0, 0, 0, 0)
			};
			PassNPlay.PivotType = PivotType.MiddleCenter;
			PassNPlay.SetPosition (820f, 250f);
			PassNPlay.SetSize (152f, 171f);
			PassNPlay.Anchors = Anchors.None;
			PassNPlay.Visible = true;
			
			PassNPlayText = new Label ();
			PassNPlayText.Name = "PassNPlayText";
			PassNPlayText.PivotType = PivotType.MiddleCenter;
			PassNPlayText.SetPosition (820f, 430f);
			PassNPlayText.LineBreak = LineBreak.Word;
			PassNPlayText.LineGap = 0.5f;
			PassNPlayText.SetSize (180f, 200f);
			PassNPlayText.Anchors = Anchors.None;
			PassNPlayText.Font = descriptionFont;
			PassNPlayText.TextColor = new UIColor (0.5f, 0.5f, 0.5f, 1);
			PassNPlayText.HorizontalAlignment = HorizontalAlignment.Center;
			PassNPlayText.Text = "Challenge a friend to a game of Time Attack and see who runs out of time first.";
			
			Classic.ButtonAction += HandleClassicButtonAction;
			TimeTrial.ButtonAction += HandleTimeTrialButtonAction;
			Wordsearch.ButtonAction += HandleWordsearchButtonAction;
			PassNPlay.ButtonAction += HandlePassNPlayButtonAction;
			RootWidget.AddChildLast (Classic);
			RootWidget.AddChildLast (TimeTrial);
			RootWidget.AddChildLast (Wordsearch);
			RootWidget.AddChildLast (PassNPlay);
			RootWidget.AddChildLast (header);
			RootWidget.AddChildLast (ClassicText);
			RootWidget.AddChildLast (TimeAttackText);
			RootWidget.AddChildLast (WordsearchText);
			RootWidget.AddChildLast (PassNPlayText);
			
			// Runs after all nine constructor widgets and Bgd are added, so each passes through
			// ResizeUI exactly once here.
			foreach (Widget ui in RootWidget.Children)
				Utilities.ResizeUI (ui);
		}
		/// <summary>
		/// Pass'n'Play skips weapon selection and opens the Loading scene directly, with the mode
		/// already set for it to read.
		/// </summary>
		void HandlePassNPlayButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			Globals.currentGameMode = GameMode.PassNPlay;
			Loading loadingScene = new Loading();
			UISystem.SetScene (loadingScene);
		}

		void HandleClassicButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			// Classic goes through weapon selection rather than straight to Loading;
			// DisplayIAPInfo is called on the new scene before it is shown.
			WeaponSelectScene WeaponScene = new WeaponSelectScene();
			WeaponScene.DisplayIAPInfo();
			Globals.currentGameMode = GameMode.Classic;
			UISystem.SetScene (WeaponScene);
		}

		/// <summary>
		/// Same path as Classic, differing only in the stored mode.
		/// </summary>
		void HandleTimeTrialButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			WeaponSelectScene WeaponScene = new WeaponSelectScene();
			Globals.currentGameMode = GameMode.TimeAttack;
			WeaponScene.DisplayIAPInfo();
			UISystem.SetScene (WeaponScene);
		}

		/// <summary>
		/// Like Pass'n'Play, Wordsearch skips weapon selection and goes straight to Loading.
		/// </summary>
		void HandleWordsearchButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			Globals.currentGameMode = GameMode.Wordsearch;
			Loading loadingScene = new Loading();
			UISystem.SetScene (loadingScene);
		}

	}
}
