/*
 * Plays the games end to end, the way a player would. Each test starts the program and a game
 * through Begin or StartGame. It drives the game with typed drags and taps at the pixel centres of
 * tiles and buttons. Then it reads the result from three places: GameScene fields, the current
 * UISystem scene, and the printed look. Board() parses the look into a (column, row) → letter map.
 * Word() waits for the game's solver to offer a word of the wanted kind. Tests set countdown
 * fields such as timeLeft or timeSinceLastWord just before a "wait", so a threshold is crossed
 * within a few frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.HighLevel.UI;
using Xunit;

namespace Underline.Tests
{
	/// <summary>
	/// The games (J5–J11, J14, J16, J20, J21): started through Loading as the menus start them,
	/// played through typed drags and taps; the game's own countdowns poked where waiting would be silly.
	/// </summary>
	public partial class GameplayTests : GameTest
	{
		[Fact]
		public void J5_LoadingReadsWordsAndStartsTheChosenMode()
		{
			Begin(GameMode.TimeAttack, "wait 0.3");

			// The word list keeps one entry per line of words.txt, and the prefix tree is filled
			// from it.
			Assert.Equal(File.ReadLines("/Application/assets/words.txt").Count(), Globals.wordList.Count);
			Assert.Contains("underline", Globals.wordList);
			Assert.True(Globals.trieList.Find("underlin"));
			Screen<InGameUI>();
			Assert.Contains("game scene: GameScene", Look());
			Assert.Equal(GameMode.TimeAttack, GameScene.Instance.chosenGameMode);
			// After 0.3 s the clock still reads exactly 30, so it has not begun to run yet.
			Assert.Equal(30.0f, GameScene.Instance.timeLeft);
		}

		[Fact]
		public void J6_ClassicWordScoresAndGoesShortDragIsRefused()
		{
			GameScene game = StartGame(GameMode.Classic);
			Dictionary<(int, int), char> board = Board();
			// Every one of the 8 columns starts with at least 5 tiles.
			Assert.All(Enumerable.Range(0, 8), x => Assert.True(board.Keys.Count(k => k.Item1 == x) >= 5));

			WordNode word = Word(w => w.word.Length == 3);
			Play(DragFor(word) + "\nwait 0.6");

			Assert.Equal(new[] { word.word.ToUpper() }, game.wordsPlayedThisGame);
			// Without multiplier or length bonus, a 3-letter word scores the sum of its letter
			// values.
			Assert.Equal(word.word.Sum(Value), game.targetScore);
			Assert.True(Board().Count < board.Count);

			WordNode next = Word(w => true);
			// A drag through only the first two tiles of a word is too short and changes nothing.
			Play("drag " + string.Join(" ", next.letters.Take(2).Select(l => (55 + 65 * l.X) + " " + (500 - 65 * l.Y))) + "\nwait 0.3");
			Assert.Single(game.wordsPlayedThisGame);
			Assert.Equal(word.word.Sum(Value), game.targetScore);
		}

		[Fact]
		public void J6_AutoHintAfter10sThenLifelinePopupAfter30s()
		{
			GameScene game = StartGame(GameMode.Classic);
			// 9.9 s plus 0.3 s crosses 10 s and brings up the hint; 29.9 s crosses 30 s and opens
			// the lifeline popup, which takes the hint away.
			game.timeSinceLastWord = 9.9f;
			Play("wait 0.3");
			Assert.True(game.autoHintDisplayed);
			Assert.Contains("autohint.png", Look());

			game.timeSinceLastWord = 29.9f;
			Play("wait 0.3");
			Assert.Equal(GameState.LifeLine, game.gameState);
			string seen = Look();
			Assert.Contains("dialog: LifelinePopup", seen);
			Assert.DoesNotContain("autohint.png", seen);
		}

		[Fact]
		public void J6_FullColumnOpensLifelinePopup()
		{
			GameScene game = StartGame(GameMode.Classic);
			// Tiles fall almost every frame, so within 6 s some column reaches 8.
			game.spawnInterval = 0.01f;
			Play("wait 6");

			Assert.Equal(GameState.LifeLine, game.gameState);
			// The idle timer is still below 30 s, so it is the full column that opened the popup.
			Assert.True(game.timeSinceLastWord < 30);
			Dictionary<(int, int), char> board = Board();
			Assert.Contains(Enumerable.Range(0, 8), x => board.Keys.Count(k => k.Item1 == x) == 8);
			Assert.Contains("dialog: LifelinePopup", Look());
		}

		[Fact]
		public void J7_TimeAttackCountsDownAddsTimePerWordThenLifelineThenGameOver()
		{
			GameScene game = StartGame(GameMode.TimeAttack);
			// About 30 s, less whatever ran during the wait in StartGame.
			Assert.InRange(game.timeLeft, 25, 30);

			game.timeLeft = 10;
			WordNode word = Word(w => w.word.Length == 3);
			Play(DragFor(word) + "\nwait 0.1");
			// From 10 s, a 3-letter word leaves the clock at 12–13 s after the drag's frames and
			// 0.1 s of waiting.
			Assert.InRange(game.timeLeft, 12, 13);

			game.timeLeft = 0.1f;
			Play("wait 0.3");
			Assert.Contains("dialog: LifelinePopup", Look());
			// Declining (590 381) goes to GameOver and spends no lifeline, which leaves the
			// default 5.
			Play("tap 590 381\nwait 3");
			Screen<GameOver>();
			Assert.Equal(5, Globals.gameSettings.Lifelines);
		}

		[Fact]
		public void J8_WordsearchFullGridRefillsWithoutWeaponsOrLifeline()
		{
			// Wordsearch has no weapon buttons, so a tap where the line clear would sit does
			// nothing and leaves it unspent.
			GameScene game = Begin(GameMode.Wordsearch, "wait 4", s => s.BonusTypes = new[] { BonusType.kLineClear, BonusType.kNone, BonusType.kNone });
			Dictionary<(int, int), char> board = Board();
			// The grid is full at 8 × 8 and the clock starts near 120 s.
			Assert.Equal(64, board.Count);
			Assert.InRange(game.timeLeft, 115, 120);
			Assert.DoesNotContain("btn-lineclear", Look());
			Play("tap 660 392\nwait 1");
			Assert.Equal(board.OrderBy(p => p.Key), Board().OrderBy(p => p.Key));
			Assert.Equal(BonusType.kLineClear, Globals.gameSettings.BonusTypes[0]);

			WordNode word = Word(w => true);
			Play(DragFor(word) + "\nwait 1.5");
			Assert.True(game.targetScore > 0);
			// Played tiles are refilled at once, so the grid is back to 64.
			Assert.Equal(64, Board().Count);

			game.timeLeft = 0.1f;
			string seen = Seen("wait 3");
			// Running out of time in Wordsearch ends the game with no lifeline offer.
			Assert.DoesNotContain("LifelinePopup", seen);
			Screen<GameOver>();
		}

		[Fact]
		public void J9_PassNPlayTurnsEarnTimeAndTheOneWhoRunsOutLoses()
		{
			GameScene game = Begin(GameMode.PassNPlay, "wait 4");
			Screen<PassNPlayNextTurnScene>();
			Assert.Contains("pass-player1.png", Look());
			Play("tap 480 320");
			Screen<InGameUI>();
			Assert.Equal(GameScene.PassNPlayState.player1Turn, game.passNPlayState);
			// Player 2 has 15 s banked before their first turn.
			Assert.Equal(15, game.player2TimeLeft);

			game.player1TimeLeft = 28;
			WordNode word = Word(w => w.word.Length == 3);
			Play(DragFor(word) + "\nwait 2");
			// After the word, player 1's clock reads exactly 30 and player 2's is still 15: the
			// turn passed and neither clock ran during the 2 s.
			Assert.Equal(30, game.player1TimeLeft);
			Assert.Equal(15, game.player2TimeLeft);
			Screen<PassNPlayNextTurnScene>();
			Assert.Contains("pass-player2.png", Look());
			Play("tap 480 320");
			Assert.Equal(GameScene.PassNPlayState.player2Turn, game.passNPlayState);

			game.player2TimeLeft = 0.1f;
			Play("wait 3");
			Screen<GameOverP2P>();
			string seen = Look();
			Assert.Contains("player-1-wins.png", seen);
			// The winner title's left edge must lie between 0 and 960 minus its width, that is,
			// fully on screen.
			Match title = Regex.Match(seen, @"winnerTitle \[(-?\d+),-?\d+ (\d+)x");
			Assert.InRange(int.Parse(title.Groups[1].Value), 0, 960 - int.Parse(title.Groups[2].Value));
			Assert.Contains("\"" + word.word.ToUpper() + "\"", seen);
			Assert.Contains("\"" + word.word.Sum(Value) + "\"", seen);
			// The times are printed as "00:SS:00"; player 1 has 30 s left and player 2 has none.
			Assert.Contains("\"00:30:00\"", seen);
			Assert.Contains("\"00:00:00\"", seen);
			Assert.Contains("\"---\"", seen);

			// The tap at 859 105 leads back to a pass screen.
			Play("tap 859 105\nwait 4");
			Screen<PassNPlayNextTurnScene>();
		}

		[Fact]
		public void J10_FreezeVowelBlastShuffle()
		{
			GameScene game = Begin(GameMode.Classic, "wait 4", s => s.BonusTypes = new[] { BonusType.kFreeze, BonusType.kVowelBlast, BonusType.kShuffle });
			// The weapon slots sit at x 660, 772 and 884 (y about 391); freezing stops the idle
			// timer, checked again at the end.
			Play("tap 660 392\nwait 1");
			Assert.Equal(GameState.Frozen, game.gameState);
			float stopped = game.timeSinceLastWord;
			Assert.Contains("freeze.png", Look());

			Dictionary<(int, int), char> before = Board();
			Play("tap 772 391\nwait 1.5");
			Dictionary<(int, int), char> blasted = Board();
			// Vowel blast adds 8 tiles and the vowel count rises by 8, so every added tile is a
			// vowel.
			Assert.Equal(before.Count + 8, blasted.Count);
			Assert.Equal(Vowels(before) + 8, Vowels(blasted));

			Play("tap 884 391\nwait 1.5");
			Dictionary<(int, int), char> shuffled = Board();
			// Shuffle keeps the same letters and changes their places.
			Assert.Equal(blasted.Values.OrderBy(c => c), shuffled.Values.OrderBy(c => c));
			Assert.NotEqual(blasted.OrderBy(p => p.Key), shuffled.OrderBy(p => p.Key));

			Assert.Equal(stopped, game.timeSinceLastWord);
			// Each weapon is spent on use, and its button disappears.
			Assert.Equal(new[] { BonusType.kNone, BonusType.kNone, BonusType.kNone }, Globals.gameSettings.BonusTypes);
			Assert.DoesNotContain("btn-shuffle", Look());
		}

		[Fact]
		public void J10_HeadStartLineClearAnythingGoes()
		{
			GameScene game = Begin(GameMode.Classic, "wait 4", s => s.BonusTypes = new[] { BonusType.kLineClear, BonusType.kAnythingGoes, BonusType.kHeadStart });
			Dictionary<(int, int), char> board = Board();
			// Head start has already put a multiplier tile down and emptied its slot before any
			// tap.
			Assert.Contains('?', board.Values);
			Assert.Equal(BonusType.kNone, Globals.gameSettings.BonusTypes[2]);

			Play("tap 660 392\nwait 1");
			Dictionary<(int, int), char> cleared = Board();
			// Line clear removes row 0, so each column's row 1 tile drops to row 0.
			Assert.All(Enumerable.Range(0, 8), x => Assert.Equal(board[(x, 1)], cleared[(x, 0)]));

			Play("tap 772 391");
			Assert.Equal(GameState.AnythingGoes, game.gameState);
			// In anything-goes, the taps need not be adjacent; the letters are taken from three
			// different columns.
			List<(int, int)> tiles = Spell(cleared, out string word);
			// One tap, then 641 303, clears the word built so far.
			Play(Taps(tiles.Take(1)) + "\ntap 641 303");
			Assert.Equal("", InGameUI.Instance.wordLabel.Text);
			// Tapping all three tiles and then 895 303 submits the word and returns to normal
			// play.
			Play(Taps(tiles) + "\ntap 895 303\nwait 0.1");
			Assert.Equal(GameState.InGame, game.gameState);
			Assert.Equal(new[] { word.ToUpper() }, game.wordsPlayedThisGame);
			Assert.True(game.targetScore > 0);
			Assert.Equal(new[] { BonusType.kNone, BonusType.kNone, BonusType.kNone }, Globals.gameSettings.BonusTypes);
		}

		[Fact]
		public void J11_LifelineYesUsesOneClearsTwoRowsPlaysOn()
		{
			GameScene game = StartGame(GameMode.Classic);
			game.timeSinceLastWord = 29.9f;
			Play("wait 0.3");
			Assert.Contains("Lifelines: 5", Look());
			int tiles = Board().Count;

			// Yes uses a lifeline, resets the idle timer and removes two rows (16 tiles); the
			// range also admits one tile fewer removed.
			Play("tap 372 381\nwait 1.5");
			Assert.Equal(4, Globals.gameSettings.Lifelines);
			Assert.Equal(GameState.InGame, game.gameState);
			Assert.True(game.timeSinceLastWord < 2);
			Assert.InRange(Board().Count, tiles - 16, tiles - 15);
			Assert.DoesNotContain("LifelinePopup", Look());
		}

		[Fact]
		public void J14_GameOverShowsTheGameAddsCoinsLifelineProgressAndHighScore()
		{
			// 10 points short of 80000, so any score unlocks a lifeline at game over.
			GameScene game = Begin(GameMode.Classic, "wait 4", s => s.LifelineUnlockTotal = 79990);
			WordNode word = Word(w => w.word.Length == 4);
			Play(DragFor(word) + "\nwait 1.5");
			game.timePlayed = 30;
			game.timeSinceLastWord = 29.9f;
			Play("wait 0.3\ntap 590 381\nwait 3.5");

			Screen<GameOver>();
			int score = game.targetScore;
			string seen = Look();
			// A 4-letter word earns more than its letter sum (J-rules test: 250 on top).
			Assert.True(score > word.word.Sum(Value));
			Assert.Contains("\"00:30:", seen);
			Assert.Contains("Label - [740,283 200x60] \"1\"", seen);
			Assert.Contains("\"" + score + "\"", seen);
			Assert.Contains("\"" + word.word.ToUpper() + "\"", seen);
			Assert.Contains("Label - [755,74 200x60] \"200\"", seen);
			Assert.Contains("Lifeline Unlocked!", seen);
			// The 200 coins shown are added to CoinsTotal and saved to GameSettings.xml.
			Assert.Equal(40200, Globals.gameSettings.CoinsTotal);
			Assert.Equal(6, Globals.gameSettings.Lifelines);
			// The unlock total keeps what is over 80000: a score of 345 gives 79990 + 345 − 80000
			// = 335 and one more lifeline (6).
			Assert.Equal(79990 + score - 80000, Globals.gameSettings.LifelineUnlockTotal);
			Assert.Equal(score, Globals.gameSettings.HighscoresClassic[0]);
			Assert.Contains("<CoinsTotal>40200</CoinsTotal>", File.ReadAllText("/Documents/GameSettings.xml"));

			// From game over, this tap goes to weapon select.
			Play("tap 642 440");
			Screen<WeaponSelectScene>();
		}

		[Fact]
		public void J16_AchievementAwardedAnnouncedSavedAndShown()
		{
			GameScene game = StartGame(GameMode.Classic);
			WordNode word = Word(w => w.word.Length == 4);
			Play(DragFor(word) + "\nwait 0.5");
			game.timePlayed = 600;
			game.timeSinceLastWord = 29.9f;
			Play("wait 0.3\ntap 590 381\nwait 0.2");

			string seen = Look();
			// The 4-letter word earns the bronze achievement; it is announced within 0.2 s of game
			// over.
			Assert.Contains("\"New Achievement\"", seen);
			Assert.Contains("\"Bronze\"", seen);
			Play("wait 4");
			// After the notification, the file shows that achievement unlocked and the 5-letter
			// one still locked.
			Assert.Contains("<k4LetterWord>True</k4LetterWord>", File.ReadAllText("/Documents/Achievements.xml"));
			Assert.Contains("<k5LetterWord>False</k5LetterWord>", File.ReadAllText("/Documents/Achievements.xml"));

			// Two taps lead from game over to the achievements screen; the later taps switch to
			// the achievements with other descriptions.
			Play("tap 480 440\ntap 780 230");
			Screen<Achievements>();
			seen = Look();
			Assert.Contains("achievement-word-4-on.png", seen);
			Assert.Contains("achievement-word-5-off.png", seen);
			Assert.Contains("\"Create a 4 letter word to gain a bronze bonus\"", seen);
			Play("tap 478 201");
			Assert.Contains("\"Average 8 words per minute over a whole game\"", Look());
			Play("tap 594 201");
			Assert.Contains("\"Played 100 games of Underline\"", Look());
		}

		[Fact]
		public void J20_MusicAndEffectsPlayAtTheOptionsVolumes()
		{
			GameScene game = Begin(GameMode.Classic, "wait 4", s =>
			{
				s.MusicVolume = 0.3f;
				s.SfxVolume = 0.5f;
			});
			// Music plays at the music volume set in the options.
			Assert.Equal(0.3f, game.bgmPlayer.Volume);
			Assert.Equal(BgmStatus.Playing, game.bgmPlayer.Status);

			WordNode word = Word(w => w.word.Length == 3);
			Play(DragFor(word));
			List<SoundPlayer> playing = Effects(game);
			Assert.NotEmpty(playing);
			Assert.All(playing, p => Assert.Equal(0.5f, p.Volume));

			// Setting the effects volume to 0 mid-game does not change it: later effects still
			// play at 0.5.
			Globals.gameSettings.SfxVolume = 0;
			Play("wait 1\n" + DragFor(Word(w => true)) + "\nwait 0.1");
			Assert.All(Effects(game), p => Assert.Equal(0.5f, p.Volume));
		}

		[Fact]
		public void J21_ParticlesBurstOnRemovedTilesAndDieAway()
		{
			GameScene game = StartGame(GameMode.Classic);
			int draws = 0;
			// AdHocDraw is raised once per draw of the particles; counting those calls shows they
			// were drawn over many frames.
			game.particleEffectsManager.AdHocDraw += () => draws++;
			Assert.Equal(0, game.particleEffectsManager.ActiveParticles);

			WordNode word = Word(w => w.word.Length == 3);
			Play(DragFor(word) + "\nwait 0.1");
			// Removing the three tiles sets off between 100 and 300 particles, and all are gone
			// 2.5 s later.
			Assert.InRange(game.particleEffectsManager.ActiveParticles, 100, 300);
			Play("wait 2.5");
			Assert.Equal(0, game.particleEffectsManager.ActiveParticles);
			Assert.True(draws > 60);
		}

		// ---- helpers ----

		// Starts the program, sets what the menus would have saved, then a game of the mode through Loading.
		static GameScene Begin(GameMode mode, string lines, Action<GameSettings> settings = null)
		{
			// Unlike StartGame, this applies the settings before Loading reads them, and it does
			// not require the game to be in play.
			Start("");
			settings?.Invoke(Globals.gameSettings);
			Globals.currentGameMode = mode;
			UISystem.SetScene(new Loading());
			Play(lines);
			return GameScene.Instance;
		}

		// The settled board as the look shows it: (column, row) -> letter ('?' a multiplier, '#' a coin tile).
		static Dictionary<(int, int), char> Board()
		{
			Dictionary<(int, int), char> board = new Dictionary<(int, int), char>();
			string seen = Look();
			// Only what is printed after "game scene:" is read, so UI sprites cannot be taken for
			// tiles.
			seen = seen.Substring(seen.IndexOf("game scene:"));
			foreach (Match m in Regex.Matches(seen, @"SpriteTile Tiles\.png tile \((\d+),(\d+)\) at \((\d+),(\d+)\)"))
			{
				int x = int.Parse(m.Groups[1].Value), y = int.Parse(m.Groups[2].Value);
				int px = int.Parse(m.Groups[3].Value), py = int.Parse(m.Groups[4].Value);
				// Sprites off the grid centres (px = 55 + 65 × column, py = 500 − 65 × row), such
				// as falling tiles, are skipped.
				if ((px - 55) % 65 != 0 || (500 - py) % 65 != 0)
					continue;
				// Atlas rows 0–2 hold letters two columns each: (20,2) gives (0 + 20 − 20)/2 = 0,
				// 'A', as does (21,2); (0,1) gives (30 + 0 − 20)/2 = 5, 'F'.
				char letter = y <= 2 ? (char)('A' + ((2 - y) * 30 + (x & ~1) - 20) / 2) : y == 3 && x >= 4 && x <= 17 ? '?' : '#';
				board[((px - 55) / 65, (500 - py) / 65)] = letter;
			}
			return board;
		}

		static int Vowels(Dictionary<(int, int), char> board)
		{
			return board.Values.Count(c => "AEIOU".Contains(c));
		}

		// A word of plain letters the game's solver found on the board (it runs on a task: waits for it).
		static WordNode Word(Func<WordNode, bool> fits)
		{
			// The solver fills its list on another task, so this tries 25 times 0.2 s apart (about
			// 5 s of play).
			for (int i = 0; i < 25; i++)
			{
				List<WordNode> found = new List<WordNode>();
				try
				{
					// Copying the list can throw while the solver changes it; the try is then
					// simply repeated.
					found = GameScene.Instance.wordsFoundInGame.ToList();
				}
				catch (Exception)
				{
				}
				// A word as long as its tile count has no two-letter Qu tile, and words with q are
				// left out as well.
				WordNode word = found.FirstOrDefault(w => w != null && w.word.Length == w.letters.Count && !w.word.Contains('q') && fits(w));
				if (word != null)
					return word;
				Play("wait 0.2");
			}
			throw new Xunit.Sdk.XunitException("the solver found no such word");
		}

		// The letter values: common 10, less common 25, uncommon 50, rare 100.
		static int Value(char c)
		{
			c = char.ToLower(c);
			return "aeioulnrst".Contains(c) ? 10 : "dgbcmp".Contains(c) ? 25 : "fhkvwy".Contains(c) ? 50 : 100;
		}

		// Tiles of the board, in three columns, spelling a dictionary word of 3 letters.
		static List<(int, int)> Spell(Dictionary<(int, int), char> board, out string spelt)
		{
			// The word list is lower case and the board upper case, hence ToUpper.
			foreach (string word in Globals.wordList.Where(w => w.Length == 3 && !w.Contains('q')))
			{
				List<(int, int)> tiles = new List<(int, int)>();
				foreach (char c in word.ToUpper())
				{
					// Each letter takes the first matching tile in a column not used yet; a
					// missing letter ends the attempt for that word.
					List<(int, int)> options = board.Keys.Where(k => board[k] == c && tiles.All(t => t.Item1 != k.Item1)).ToList();
					if (options.Count == 0)
						break;
					tiles.Add(options[0]);
				}
				if (tiles.Count == 3)
				{
					spelt = word;
					return tiles;
				}
			}
			throw new Xunit.Sdk.XunitException("no word can be spelt");
		}

		static string Taps(IEnumerable<(int, int)> tiles)
		{
			return string.Join("\n", tiles.Select(t => "tap " + (55 + 65 * t.Item1) + " " + (500 - 65 * t.Item2)));
		}

		// The sound effects the game's SoundManager has playing (its own list).
		static List<SoundPlayer> Effects(GameScene game)
		{
			FieldInfo list = typeof(SoundManager).GetField("playList", BindingFlags.NonPublic | BindingFlags.Instance);
			// Reads the SoundManager's private list by reflection and copies it, so later changes
			// to the list do not alter the result.
			return new List<SoundPlayer>((List<SoundPlayer>)list.GetValue(game.soundManager));
		}
	}
}
