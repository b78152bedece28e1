/*
 * Tests the rules the games rest on, mostly by calling the game directly and only sometimes by
 * playing a board. A test first starts the program and a game through Begin or StartGame. It then
 * does one of two things. It may set GameScene fields and call CheckWordIsValid, GetLetterScore or
 * GameOver.SetValues itself. Or it may build a drag from the board that Board() reads out of the
 * look, using Word, Paths and Node, and play it. Since the game's state is static, each check
 * reads the same GameScene.Instance and Globals that the running program changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Underline.Tests
{
	/// <summary>
	/// The rules the games rest on: the word check, the prefix tree, letter scores and multipliers,
	/// high scores, the achievements file, the lifeline's branches and pass-and-play turns.
	/// </summary>
	public partial class GameplayTests
	{
		[Fact]
		public void Rules_WordCheckDictionaryWildcardFirstMatchAndRepeats()
		{
			GameScene game = Begin(GameMode.Wordsearch, "wait 0.3");
			// With repeats allowed, words already in wordsPlayedThisGame are still accepted
			// further down.
			game.wordRepeatsAllowed = true;
			Assert.True(Check(game, "CAT"));
			Assert.True(Check(game, "QuACK"));
			Assert.False(Check(game, "CTA"));
			// A non-word and a pattern of two wildcards are both refused.
			Assert.False(Check(game, "??"));

			// The wildcard resolves to the first c?t word in list order, and newWord is rewritten
			// to it in upper case.
			string first = Globals.wordList.First(w => w.Length == 3 && w[0] == 'c' && w[2] == 't');
			Assert.True(Check(game, "C?T"));
			Assert.Equal(first.ToUpper(), game.newWord);

			// wordsPlayedThisGame holds upper-case words, as CheckWordIsValid leaves them in
			// newWord.
			game.wordsPlayedThisGame.Add("CAT");
			game.wordsPlayedThisGame.Add(first.ToUpper());
			Assert.True(Check(game, "CAT"));
			game.wordRepeatsAllowed = false;
			Assert.False(Check(game, "CAT"));
			// COT is still accepted, so at least two c?t words exist; C?T is refused anyway, so
			// only the first match is tried.
			Assert.False(Check(game, "C?T"));
			Assert.True(Check(game, "COT"));
		}

		[Fact]
		public void Rules_DragsOfANonWordOrDoublingBackAreRefused()
		{
			GameScene game = StartGame(GameMode.Classic);
			// The reverse must not be a word, so that the reversed drag cannot be accepted as
			// another word.
			WordNode word = Word(w => w.word.Length == 3 && !Globals.wordList.Contains(new string(w.word.Reverse().ToArray())));
			WordNode reversed = new WordNode();
			reversed.letters.AddRange(Enumerable.Reverse(word.letters));
			Play(DragFor(reversed) + "\nwait 0.3");
			Assert.Empty(game.wordsPlayedThisGame);

			// The pixel centre of the second tile; appending it makes the drag return to a tile it
			// has already crossed.
			string back = " " + (55 + 65 * word.letters[1].X) + " " + (500 - 65 * word.letters[1].Y);
			Play(DragFor(word) + back + "\nwait 0.3");
			Assert.Empty(game.wordsPlayedThisGame);
			// A refused drag adds nothing to the score either.
			Assert.Equal(0, game.targetScore);

			Play(DragFor(word) + "\nwait 0.3");
			Assert.Single(game.wordsPlayedThisGame);
		}

		[Fact]
		public void Rules_PrefixTreeFindsPrefixesAndMatchesTheWordList()
		{
			Begin(GameMode.Wordsearch, "wait 0.3");
			// A prefix that starts no word must give an empty match list and a false Find.
			foreach (string prefix in new[] { "pix", "underl", "qu", "cat", "zzz", "xq" })
			{
				// Distinct makes a word that the list holds twice count once, as the tree must
				// return each word once for the lists to be equal.
				List<string> words = Globals.wordList.Where(w => w.StartsWith(prefix)).Distinct().OrderBy(w => w).ToList();
				Assert.Equal(words, Globals.trieList.GetMatches(prefix).OrderBy(w => w));
				Assert.Equal(words.Count > 0, Globals.trieList.Find(prefix));
			}
			Assert.Contains("pixel", Globals.trieList.GetMatches("pixe"));
			// Find answers for prefixes, and a whole word counts as its own prefix; one letter
			// past the word gives false.
			Assert.True(Globals.trieList.Find("underline"));
			Assert.False(Globals.trieList.Find("underlines"));
		}

		[Fact]
		public void Rules_LetterScoresAndAMultiplierTileMultipliesTheWord()
		{
			// A head start in the first slot puts one multiplier tile on the board, which Board()
			// reads as '?'.
			GameScene game = Begin(GameMode.Classic, "wait 4", s => s.BonusTypes = new[] { BonusType.kHeadStart, BonusType.kNone, BonusType.kNone });
			foreach (char c in "ABCDEFGHIJKLMNOPQRSTUVWXYZ")
				Assert.Equal(Value(c), game.GetLetterScore(c.ToString()));
			// The two-letter Qu tile scores 100 and the wildcard scores nothing.
			Assert.Equal(100, game.GetLetterScore("Qu"));
			Assert.Equal(0, game.GetLetterScore("?"));

			Dictionary<(int, int), char> board = Board();
			// The multiplier comes from the atlas column of the '?' sprite: column 4, 6 or 8 gives
			// ×2, ×3 or ×4.
			int times = int.Parse(Regex.Match(Look(), @"Tiles\.png tile \(([468]),3\)").Groups[1].Value) / 2;
			(int, int) wild = board.Keys.Single(k => board[k] == '?');
			// Paths are tried until one through the multiplier spells a word; the test ends at the
			// first that does.
			foreach (List<(int, int)> path in Paths(board, wild))
			{
				string pattern = new string(path.Select(t => char.ToLower(board[t])).ToArray());
				// The first 3-letter word in list order that fits, with '?' matching any letter;
				// this is the same choice CheckWordIsValid makes.
				string match = Globals.wordList.FirstOrDefault(w => w.Length == 3 && w.Zip(pattern, (a, b) => a == b || b == '?').All(ok => ok));
				if (match == null)
					continue;
				Play(DragFor(Node(path)) + "\nwait 0.3");
				Assert.Equal(new[] { match.ToUpper() }, game.wordsPlayedThisGame);
				// Only the real letters score, and then the sum is multiplied: "c?t" on a ×3 tile
				// gives (25 + 10) × 3 = 105.
				Assert.Equal(pattern.Where(c => c != '?').Sum(Value) * times, game.targetScore);

				// A word played while the last one's score and feedback (250 for 4 letters) still count up adds to them.
				int counted = game.targetScore;
				Play("wait 1");
				WordNode four = Word(w => w.word.Length == 4);
				// The three-letter word shares no column with the four-letter one, so removing the
				// four's tiles cannot shift the three's tiles before its drag.
				WordNode three = Word(w => w.word.Length == 3 && w.letters.All(l => four.letters.All(f => f.X != l.X)));
				Play(DragFor(four) + "\nwait 1.2\n" + DragFor(three) + "\nwait 2.5");
				// For example, "bake" (25+10+50+10 = 95) and then "sat" (30) give counted + 95 +
				// 250 + 30 in currScore.
				Assert.Equal(counted + four.word.Sum(Value) + 250 + three.word.Sum(Value), game.currScore);
				return;
			}
			// Reached only when no 3-tile path through the multiplier spells a dictionary word.
			throw new Xunit.Sdk.XunitException("no word through the multiplier tile");
		}

		[Fact]
		public void Rules_HighScoresGoSortedIntoTheirModesTopTen()
		{
			GameScene game = Begin(GameMode.Wordsearch, "wait 0.3");
			GameSettings s = Globals.gameSettings;
			int[] table = { 1000, 900, 800, 700, 600, 500, 400, 300, 200, 100 };
			// Each mode gets its own copy, so a change to one table cannot show up in another.
			s.HighscoresClassic = (int[])table.Clone();
			s.HighscoresTimeAttack = (int[])table.Clone();
			s.HighscoresWordsearch = (int[])table.Clone();

			game.chosenGameMode = GameMode.TimeAttack;
			new GameOver().SetValues(60, 850, new List<string>(), 0);
			// 850 goes in below 900, and 100 falls off the end; the other modes' tables stay as
			// they were.
			Assert.Equal(new[] { 1000, 900, 850, 800, 700, 600, 500, 400, 300, 200 }, s.HighscoresTimeAttack);
			Assert.Equal(table, s.HighscoresClassic);
			Assert.Equal(table, s.HighscoresWordsearch);

			game.chosenGameMode = GameMode.Classic;
			// A score below the lowest entry leaves the table unchanged.
			new GameOver().SetValues(60, 50, new List<string>(), 0);
			Assert.Equal(table, s.HighscoresClassic);
			new GameOver().SetValues(60, 2000, new List<string>(), 0);
			Assert.Equal(2000, s.HighscoresClassic[0]);
			// 2000 goes to the top and pushes 100 out, so 200 is last.
			Assert.Equal(200, s.HighscoresClassic[9]);

			game.chosenGameMode = GameMode.Wordsearch;
			// A score equal to the lowest entry does not enter, but one point more replaces it.
			new GameOver().SetValues(60, 100, new List<string>(), 0);
			Assert.Equal(table, s.HighscoresWordsearch);
			new GameOver().SetValues(60, 101, new List<string>(), 0);
			Assert.Equal(101, s.HighscoresWordsearch[9]);

			game.chosenGameMode = GameMode.PassNPlay;
			// A pass-and-play score goes into none of the three tables.
			new GameOver().SetValues(60, 5000, new List<string>(), 0);
			Assert.DoesNotContain(5000, s.HighscoresClassic.Concat(s.HighscoresTimeAttack).Concat(s.HighscoresWordsearch));
		}

		[Fact]
		public void Rules_AchievementsSavedAndLoadedBackOrStartedWithoutAFile()
		{
			try
			{
				AchievementsData fresh = new AchievementsData();
				// There is no file to load (GameTest moved it aside), so Load creates one and
				// starts with every achievement locked.
				fresh.Load();
				Assert.True(File.Exists("/Documents/Achievements.xml"));
				Assert.All(fresh.achievementsUnlocked, Assert.False);

				AchievementsData data = new AchievementsData();
				data.wordCount = 1234;
				data.gamesPlayed = 56;
				foreach (int id in new[] { 0, 7, 8, 13, 26 })
					data.achievementsUnlocked[id] = true;
				data.Save();
				// Once only the temp-named copy exists, Load still returns the saved values, and
				// Achievements.xml exists again afterwards.
				File.Move("/Documents/Achievements.xml", "/Documents/AchievementsTemp.xml");

				AchievementsData back = new AchievementsData();
				back.Load();
				Assert.Equal(data.achievementsUnlocked, back.achievementsUnlocked);
				Assert.True(back.achievementsUnlocked[(int)AchievementIDs.kAlbinoPixelAchievement]);
				Assert.Equal(1234, back.wordCount);
				Assert.Equal(56, back.gamesPlayed);
				Assert.True(File.Exists("/Documents/Achievements.xml"));
			}
			finally
			{
				// The temp copy is removed whether or not the asserts passed.
				File.Delete("/Documents/AchievementsTemp.xml");
			}
		}

		[Fact]
		public void Rules_LifelineWithNoneLeftOpensTheStoreAndStaysToBeDeclined()
		{
			GameScene game = Begin(GameMode.Classic, "wait 4", s => s.Lifelines = 0);
			// 29.9 s plus the 0.3 s wait crosses 30 s and opens the lifeline popup; 372 381 is its
			// yes.
			game.timeSinceLastWord = 29.9f;
			Play("wait 0.3\ntap 372 381\nwait 0.5");

			string seen = Look();
			Assert.Contains("dialog: IAPPopup", seen);
			Assert.Contains("dialog: LifelinePopup", seen);
			Assert.Equal(GameState.LifeLine, game.gameState);
			Assert.Equal(0, Globals.gameSettings.Lifelines);

			// The first tap lands on the store; then 590 381 declines the lifeline, as in J7, and
			// the game ends.
			Play("tap 718 117\nwait 0.5\ntap 590 381\nwait 3");
			Screen<GameOver>();
		}

		[Fact]
		public void Rules_LifelineOfferedOnceAGame()
		{
			GameScene game = StartGame(GameMode.TimeAttack);
			// Saying yes to the lifeline with 0.1 s left brings the clock back to between 14 and
			// 15 s.
			game.timeLeft = 0.1f;
			Play("wait 0.3\ntap 372 381\nwait 0.5");
			Assert.Equal(GameState.InGame, game.gameState);
			Assert.InRange(game.timeLeft, 14, 15);

			// The second run-out offers no lifeline, and the count stays one below the default of
			// 5 that J11 starts from.
			game.timeLeft = 0.1f;
			string seen = Seen("wait 3");
			Assert.DoesNotContain("LifelinePopup", seen);
			Screen<GameOver>();
			Assert.Equal(4, Globals.gameSettings.Lifelines);
		}

		[Fact]
		public void Rules_PassNPlayPlayer1RunningOutMakesPlayer2TheWinner()
		{
			GameScene game = Begin(GameMode.PassNPlay, "wait 4\ntap 480 320");
			// Player 1's clock runs out on player 1's own turn, after the pass screen was tapped
			// away.
			game.player1TimeLeft = 0.1f;
			Play("wait 2");
			Assert.Equal(GameScene.PassNPlayState.player2Won, game.passNPlayState);
			Screen<GameOverP2P>();
			Assert.Contains("player-2-wins.png", Look());
		}

		// ---- helpers ----

		static bool Check(GameScene game, string word)
		{
			// Sets the word as if it had been dragged, then asks the game's own check.
			game.newWord = word;
			return game.CheckWordIsValid();
		}

		// Paths of 3 neighbouring plain tiles through the given tile.
		static IEnumerable<List<(int, int)>> Paths(Dictionary<(int, int), char> board, (int, int) through)
		{
			// Adjacent means different tiles at most one column and one row apart, diagonals
			// included.
			Func<(int, int), (int, int), bool> next = (a, b) => a != b && Math.Abs(a.Item1 - b.Item1) <= 1 && Math.Abs(a.Item2 - b.Item2) <= 1;
			// Qu tiles and coin tiles are left out, so that every tile in a path is one letter or
			// the multiplier.
			List<(int, int)> plain = board.Keys.Where(k => board[k] != 'Q' && board[k] != '#').ToList();
			// b differs from a and c from b by adjacency, and c != a stops a path that goes back;
			// each path is yielded in both directions.
			foreach ((int, int) a in plain)
				foreach ((int, int) b in plain.Where(b => next(a, b)))
					foreach ((int, int) c in plain.Where(c => next(b, c) && c != a))
						if (a == through || b == through || c == through)
							yield return new List<(int, int)> { a, b, c };
		}

		static WordNode Node(List<(int, int)> tiles)
		{
			WordNode node = new WordNode();
			// Tiles become (column, row) vectors, the form DragFor turns into pixel points.
			node.letters.AddRange(tiles.Select(t => new Sce.PlayStation.Core.Vector2i(t.Item1, t.Item2)));
			return node;
		}
	}
}
