/*
 * Drives the menu screens with scripted taps and waits, then checks the current scene, the dialog
 * lines in the trace from Seen, and the values written under /Documents. Every test begins with
 * Start or StartGame, and usually sets a scene directly so each check starts from a known screen.
 * Restart replaces the settings and achievements statics before starting again, so a later check
 * can pass only on what the saved files hold.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Sce.PlayStation.HighLevel.UI;
using Xunit;

namespace Underline.Tests
{
	// The menus around a game: main menu, game-mode select, pause, options, scores, tutorial, saved settings.
	public class ScreenTests : GameTest
	{
		// An InfoPopup (620x450, centred): its Yes, No and close buttons.
		const string Yes = "tap 372 381", No = "tap 590 381", CloseInfo = "tap 718 117";

		/// <summary>
		/// Depth-first search of the widget tree in child order. The root itself is never compared.
		/// Returns the first widget with the name, or null when no widget has it.
		/// </summary>
		internal static Widget Find(Widget root, string name)
		{
			foreach (Widget child in root.Children)
			{
				Widget found = child.Name == name ? child : Find(child, name);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Parses the whole file on each call. Single throws when the element is missing or appears
		/// twice; the result is its text, such as "False" or "0".
		/// </summary>
		internal static string Saved(string element)
		{
			return XDocument.Parse(File.ReadAllText("/Documents/GameSettings.xml")).Descendants(element).Single().Value;
		}

		// A restart of the program: its statics as a new process has them, then AppMain.Main.
		static void Restart(string lines)
		{
			// Fresh objects here keep the previous run's in-memory values from passing a check
			// that only the file should satisfy.
			Globals.gameSettings = new GameSettings();
			Globals.achievements = new AchievementsData();
			Start(lines);
		}

		[Fact]
		public void J2_MainMenuOpensEachScreenAndTheCredits()
		{
			Start("");
			UISystem.SetScene(new MainMenu());
			Play("tap 480 330");
			Screen<GameSelectScene>();
			(string tap, Type screen)[] buttons =
			{
				("tap 180 230", typeof(ScoresScene)), ("tap 180 420", typeof(Options)),
				("tap 780 230", typeof(Achievements)), ("tap 780 420", typeof(Tutorial)),
			};
			foreach (var button in buttons)
			{
				// A fresh MainMenu each time, since the previous tap has left it.
				UISystem.SetScene(new MainMenu());
				Play(button.tap);
				Assert.IsType(button.screen, UISystem.CurrentScene);
			}

			UISystem.SetScene(new MainMenu());
			// The credits popup is still up a second after opening, and only the tap at 900 70
			// hides it.
			string seen = Seen("tap 865 95\nwait 1");
			Assert.Contains("dialog: CreditsPopup shown", seen);
			Assert.DoesNotContain("dialog: CreditsPopup hidden", seen);
			Assert.Contains("dialog: CreditsPopup hidden", Seen("tap 900 70\nwait 1"));
			Play("tap 480 330");
			Screen<GameSelectScene>();
		}

		[Fact]
		public void J3_GameSelectOpensWeaponSelectOrLoadsTheGame()
		{
			Start("");
			UISystem.SetScene(new GameSelectScene());
			// The first Classic choice shows the info popup and clears FirstPlay, so the Time
			// Attack choice below opens weapon select with no dialog.
			string seen = Seen("tap 140 250\nwait 1");
			Screen<WeaponSelectScene>();
			Assert.Equal(GameMode.Classic, Globals.currentGameMode);
			Assert.Contains("dialog: InfoPopup shown", seen);
			Assert.False(Globals.gameSettings.FirstPlay);

			Play(CloseInfo + "\nwait 1");
			UISystem.SetScene(new GameSelectScene());
			seen = Seen("tap 360 250\nwait 1");
			Screen<WeaponSelectScene>();
			Assert.Equal(GameMode.TimeAttack, Globals.currentGameMode);
			Assert.DoesNotContain("dialog:", seen);

			// Wordsearch and PassNPlay skip weapon select and go through Loading straight into the
			// game.
			foreach ((string tap, GameMode mode) in new[] { ("tap 600 250", GameMode.Wordsearch), ("tap 820 250", GameMode.PassNPlay) })
			{
				UISystem.SetScene(new GameSelectScene());
				Assert.Contains("screen: Loading", Seen(tap + "\nwait 1"));
				Screen<InGameUI>();
				Assert.Equal(mode, GameScene.Instance.chosenGameMode);
			}
		}

		[Fact]
		public void J12_PauseResumesOrAsksThenRestartsOrLeaves()
		{
			GameScene game = StartGame(GameMode.Classic);
			Play("tap 849 484");
			Screen<PauseScene>();
			Assert.Equal(GameState.Paused, game.gameState);
			Play("tap 680 380");
			Screen<InGameUI>();
			Assert.Equal(GameState.InGame, game.gameState);

			// After No the pause screen stays up. In Classic the later Yes lands on weapon select,
			// while Wordsearch, which skips weapon select, goes to the main menu.
			Play("tap 849 484\ntap 280 380\nwait 1\n" + No + "\nwait 1\ntap 480 380\nwait 1");
			Screen<PauseScene>();
			Play(Yes + "\nwait 1");
			Screen<WeaponSelectScene>();

			game = StartGame(GameMode.Wordsearch);
			Play("tap 849 484\ntap 280 380\nwait 1");
			Screen<PauseScene>();
			Play(Yes + "\nwait 1");
			Screen<MainMenu>();
		}

		[Fact]
		public void J13_InGameOptionsResumeWithTheNewMusicVolume()
		{
			GameScene game = StartGame(GameMode.Classic);
			Play("tap 687 484");
			Screen<Options>();
			Assert.Equal(GameState.Paused, game.gameState);
			Assert.Contains("dialog: InfoPopup shown", Seen("tap 375 313\nwait 1"));
			// Music starts at its default 0.7 and two taps at 716 313 bring it to 0.5. The earlier
			// tap at 375 313 turned auto hints off.
			Play(CloseInfo + "\nwait 1\ntap 716 313\ntap 716 313\ntap 480 460");
			Screen<InGameUI>();
			Assert.Equal(GameState.InGame, game.gameState);
			Assert.Equal(0.5f, game.bgmPlayer.Volume, 3);
			Assert.False(Globals.gameSettings.AutoHintEnabled);
		}

		[Fact]
		public void J15_ScoresShowTheTopThreeOfEachModeAndGoBackToGameOver()
		{
			Start("");
			Globals.gameSettings.HighscoresClassic = new[] { 900, 800, 700, 600, 0, 0, 0, 0, 0, 0 };
			Globals.gameSettings.HighscoresWordsearch = new[] { 50, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
			ScoresScene scores = new ScoresScene(false);
			UISystem.SetScene(scores);
			// Labels are named ScoresText(column,row), so i / 3 picks the mode's column and i % 3
			// the rank. For example, i = 6 reads ScoresText(2,0), Wordsearch's 50. Only three
			// ranks show, so 600 is left out, and 0 shows as ---.
			string[] shown = Enumerable.Range(0, 9).Select(i => ((Label)Find(scores.RootWidget, "ScoresText(" + i / 3 + "," + i % 3 + ")")).Text).ToArray();
			Assert.Equal(new[] { "900", "800", "700", "---", "---", "---", "50", "---", "---" }, shown);

			GameScene game = StartGame(GameMode.Wordsearch);
			// With 0.1 s left the round ends by itself. The loop allows up to 20 waits of 0.5 s
			// and stops at the first GameOver.
			game.timeLeft = 0.1f;
			for (int i = 0; i < 20 && !(UISystem.CurrentScene is GameOver); i++)
				Play("wait 0.5");
			Screen<GameOver>();
			Play("tap 318 440");
			Screen<ScoresScene>();
			Play("tap 860 100");
			Screen<GameOver>();
		}

		[Fact]
		public void J17_OptionsSaveTogglesAndVolumesThatHoldAfterARestart()
		{
			Start("");
			// Saving 0.3 makes the options screen start from a loaded, non-default sfx volume.
			Globals.gameSettings.SfxVolume = 0.3f;
			Globals.gameSettings.Save();
			Restart("");
			UISystem.SetScene(new Options(false));
			// The 375 taps turn auto hints and word repeats off. Four taps at 716 223 take sfx
			// from 0.3 down to 0, which is where it stays. Four taps at 870 313 take music from
			// 0.7 up to 1.0, which is where it stays.
			Play("tap 375 313\ntap 375 223\ntap 716 223\ntap 716 223\ntap 716 223\ntap 716 223\ntap 870 313\ntap 870 313\ntap 870 313\ntap 870 313\ntap 480 460");
			Screen<MainMenu>();
			Assert.Equal("False", Saved("AutoHintsEnabled"));
			Assert.Equal("0", Saved("SfxVolume"));

			Restart("");
			Assert.False(Globals.gameSettings.AutoHintEnabled);
			Assert.False(Globals.gameSettings.WordRepeatsAllowed);
			Assert.Equal(0.0f, Globals.gameSettings.SfxVolume);
			Assert.Equal(1.0f, Globals.gameSettings.MusicVolume, 3);
		}

		[Fact]
		public void J17_SettingsStartWithDefaultsThenEverySavedValueLoadsBack()
		{
			Start("");
			Restart("");
			GameSettings settings = Globals.gameSettings;
			Assert.Equal(new object[] { true, true, 0.7f, 1.0f, 40000, 5, 0, true }, new object[] { settings.AutoHintEnabled, settings.WordRepeatsAllowed, settings.MusicVolume, settings.SfxVolume, settings.CoinsTotal, settings.Lifelines, settings.LifelineUnlockTotal, settings.FirstPlay });
			Assert.All(settings.BonusTypes, b => Assert.Equal(BonusType.kNone, b));

			settings.BonusTypes = new[] { BonusType.kFreeze, BonusType.kShuffle, BonusType.kHeadStart };
			settings.CoinsTotal = 1234;
			settings.Lifelines = 7;
			settings.LifelineUnlockTotal = 5000;
			settings.FirstPlay = false;
			settings.HighscoresClassic = new[] { 9, 8, 7, 6, 5, 4, 3, 2, 1, 0 };
			settings.HighscoresTimeAttack = new[] { 19, 18, 17, 16, 15, 14, 13, 12, 11, 0 };
			settings.HighscoresWordsearch = new[] { 29, 28, 27, 26, 25, 24, 23, 22, 21, 0 };
			settings.Save();

			Restart("");
			settings = Globals.gameSettings;
			Assert.Equal(new[] { BonusType.kFreeze, BonusType.kShuffle, BonusType.kHeadStart }, settings.BonusTypes);
			Assert.Equal(new object[] { 1234, 7, 5000, false }, new object[] { settings.CoinsTotal, settings.Lifelines, settings.LifelineUnlockTotal, settings.FirstPlay });
			Assert.Equal(new[] { 9, 8, 7, 6, 5, 4, 3, 2, 1, 0 }, settings.HighscoresClassic);
			Assert.Equal(new[] { 19, 18, 17, 16, 15, 14, 13, 12, 11, 0 }, settings.HighscoresTimeAttack);
			Assert.Equal(new[] { 29, 28, 27, 26, 25, 24, 23, 22, 21, 0 }, settings.HighscoresWordsearch);
		}

		[Fact]
		public void J17_ASaveCutShortIsRecoveredAndOverwritten()
		{
			Start("");
			Globals.gameSettings.CoinsTotal = 111;
			Globals.gameSettings.Save();
			// Cut short after writing Temp.xml: it is all there is at the next start.
			File.Move("/Documents/GameSettings.xml", "/Documents/Temp.xml");
			// With no GameSettings.xml, the restart loads from Temp.xml and leaves no Temp.xml
			// behind.
			Restart("");
			Assert.Equal(111, Globals.gameSettings.CoinsTotal);
			Assert.False(File.Exists("/Documents/Temp.xml"));

			// Cut short before the old file was replaced: the next save starts a fresh Temp.xml.
			File.Copy("/Documents/GameSettings.xml", "/Documents/Temp.xml");
			Globals.gameSettings.CoinsTotal = 222;
			// The save has to go through despite the leftover Temp.xml, so 222 is what loads back.
			Globals.gameSettings.Save();
			Restart("");
			Assert.Equal(222, Globals.gameSettings.CoinsTotal);
		}

		[Fact]
		public void J16_AchievementsSaveOverALeftoverTempFileAndABadValueLeavesTheFileClosed()
		{
			Start("");
			// A leftover temp file holding 5 must not win over the save of 12.
			File.WriteAllText("/Documents/AchievementsTemp.xml", "<GameSettings><WordCount>5</WordCount></GameSettings>");
			Globals.achievements.wordCount = 12;
			Globals.achievements.Save();
			Restart("");
			Assert.Equal(12, Globals.achievements.wordCount);

			File.WriteAllText("/Documents/Achievements.xml", "<GameSettings><WordCount>twelve</WordCount></GameSettings>");
			// A WordCount that is not a number makes Load throw FormatException.
			Assert.Throws<FormatException>(() => Globals.achievements.Load());
			// Opening with FileShare.None throws if Load still holds the file open.
			new FileStream("/Documents/Achievements.xml", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
		}

		[Fact]
		public void J18_TutorialPagesThenPlayOrHome()
		{
			Start("");
			Tutorial tutorial = new Tutorial();
			UISystem.SetScene(tutorial);
			// The page is the one visible tutorial image of the four; Single throws if none or
			// several are visible.
			Func<int> page = () => Enumerable.Range(1, 4).Single(p => Find(tutorial.RootWidget, "tutorial" + p + "Image").Visible);
			Assert.Equal(1, page());
			Play("tap 826 280");
			Assert.Equal(2, page());
			Play("tap 570 201");
			Assert.Equal(4, page());
			Play("tap 134 280");
			Assert.Equal(3, page());
			// 390 201 goes back to page 1, so three taps at 826 280 reach page 4, and the tap past
			// the last page opens game select.
			Play("tap 390 201\ntap 826 280\ntap 826 280\ntap 826 280");
			Assert.Equal(4, page());
			Play("tap 826 280");
			Screen<GameSelectScene>();

			UISystem.SetScene(new Tutorial());
			Play("tap 820 120");
			Screen<MainMenu>();
		}
	}
}
