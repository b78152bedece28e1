using System;
using System.IO;
using System.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;
using Underline;
using Xunit;

// The game keeps its state in statics (Globals, GameScene.Instance, one Director, one UISystem).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Underline.Tests
{
	/// <summary>
	/// Each test starts the program afresh: its save data set aside (and put back after),
	/// AppMain.Main run with typed touch lines until "quit".
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		static readonly string[] saveFiles = { "/Documents/GameSettings.xml", "/Documents/Achievements.xml", "/Documents/Temp.xml", "/Documents/AchievementsTemp.xml" };

		protected GameTest()
		{
			// Starts with an empty typed script, before any program code can read touches.
			Touch.Type("");
			foreach (string file in saveFiles)
				if (File.Exists(file))
					File.Move(file, file + ".keep", true);
			// The statics outlive a test, so they are rebuilt here; the game's own start-up does
			// not reset them.
			Globals.gameSettings = new GameSettings();
			Globals.achievements = new AchievementsData();
			Globals.notificationSystem = new NotificationSystem();
			Globals.wordList.Clear();
			Globals.trieList.ClearList();
		}

		public void Dispose()
		{
			foreach (string file in saveFiles)
			{
				// File.Delete does nothing when the file is missing; the test's own save is
				// dropped before the kept one goes back.
				File.Delete(file);
				if (File.Exists(file + ".keep"))
					File.Move(file + ".keep", file);
			}
		}

		// Starts the program and carries out the lines (the splash takes 3 s: "wait 4" passes it).
		protected static void Start(string lines)
		{
			Touch.Type(lines + "\nquit");
			// "quit" ends AppMain.Main with OperationCanceledException. Any other exception, or a
			// normal return, fails the test.
			Assert.Throws<OperationCanceledException>(() => AppMain.Main(new string[0]));
		}

		// Goes on with the running program: the frames of AppMain.Main's loop until "quit".
		protected static void Play(string lines)
		{
			// Same frame steps as AppMain.Main's loop. Only the "quit" line leaves it; other
			// exceptions reach the test.
			Touch.Type(lines + "\nquit");
			try
			{
				while (true)
				{
					SystemEvents.CheckEvents();
					AppMain.touchData = Touch.GetData(0);
					UISystem.Update(AppMain.touchData);
					Director.Instance.Update();
					Director.Instance.GL.Context.Clear();
					Director.Instance.Render();
					UISystem.Render();
					Director.Instance.GL.Context.SwapBuffers();
					Director.Instance.PostSwap();
				}
			}
			catch (OperationCanceledException)
			{
			}
		}

		// Starts a game of the mode through Loading, as the menus do, and waits until it is in play.
		protected static GameScene StartGame(GameMode mode)
		{
			Start("");
			Globals.currentGameMode = mode;
			UISystem.SetScene(new Loading());
			Play("wait 4");
			Assert.Equal(GameState.InGame, GameScene.Instance.gameState);
			return GameScene.Instance;
		}

		// The typed drag through the tiles of a word the solver found on the board.
		protected static string DragFor(WordNode word)
		{
			// Tile (x, y) is touched at its centre, (55 + 65x, 500 - 65y): tile (2, 3) is at (185,
			// 305), so row 0 is lowest on the screen.
			return "drag " + string.Join(" ", word.letters.Select(l => (55 + 65 * l.X) + " " + (500 - 65 * l.Y)));
		}

		// Plays on and returns what the stand-in printed meanwhile (screens, dialogs, looks).
		protected static string Seen(string lines)
		{
			TextWriter console = Console.Out;
			StringWriter seen = new StringWriter();
			// Only what is printed while these lines play is captured. The finally puts the
			// console back even when Play throws.
			Console.SetOut(seen);
			try
			{
				Play(lines);
			}
			finally
			{
				Console.SetOut(console);
			}
			return seen.ToString();
		}

		protected static string Look()
		{
			return Seen("look");
		}

		protected static T Screen<T>() where T : Sce.PlayStation.HighLevel.UI.Scene
		{
			return Assert.IsType<T>(UISystem.CurrentScene);
		}
	}
}
