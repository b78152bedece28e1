// Stand-in of the PlayStation Mobile SDK (headless): written from the game's calls.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace Sce.PlayStation.Core.Input
{
	public enum TouchStatus { None, Down, Up, Move, Canceled }

	public struct TouchData
	{
		public int ID;
		public TouchStatus Status;
		public float X, Y;
	}

	// The touch panel, driven by typed lines (from standard input, or from Type in tests):
	// tap X Y | drag X1 Y1 X2 Y2 ... | wait S | look | quit
	public static class Touch
	{
		private static readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		private static bool typed, reading;
		private static IEnumerator<List<TouchData>> command;
		private static List<TouchData> frame = new List<TouchData>();

		/// <summary>
		/// deviceIndex is ignored. The list holds no real panel's touches: it holds the frame of
		/// the typed command that the last Step advanced.
		/// </summary>
		public static List<TouchData> GetData(int deviceIndex)
		{
			return frame;
		}

		// For tests: lines go to the same queue as standard input's; standard input is then never read,
		// and quit ends the program's loop with an OperationCanceledException instead of the process.
		public static void Type(string text)
		{
			typed = true;
			foreach (string line in text.Split('\n'))
				lines.Enqueue(line);
		}

		// Called once a frame by SystemEvents.CheckEvents.
		internal static void Step()
		{
			if (!typed && !reading)
			{
				reading = true;
				Thread t = new Thread(ReadInput);
				t.IsBackground = true;
				t.Start();
			}
			while (true)
			{
				if (command == null)
				{
					string line;
					if (!lines.TryDequeue(out line))
					{
						frame = new List<TouchData>();
						return;
					}
					command = Start(line);
					if (command == null)
						continue;
				}
				if (command.MoveNext())
				{
					frame = command.Current;
					return;
				}
				command = null;
			}
		}

		private static void ReadInput()
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
				lines.Enqueue(line);
			lines.Enqueue(null);
		}

		private static IEnumerator<List<TouchData>> Start(string line)
		{
			string[] w = (line ?? "quit").Split(new char[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				return null;
			float[] n = new float[w.Length - 1];
			for (int i = 1; i < w.Length && n != null; i++)
				if (!float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1]))
					n = null;
			if (n != null)
			{
				if (w[0] == "tap" && n.Length == 2)
					return Tap(n[0], n[1]);
				if (w[0] == "drag" && n.Length >= 4 && n.Length % 2 == 0)
					return Drag(n);
				if (w[0] == "wait" && n.Length == 1 && n[0] >= 0)
					return Wait(n[0]);
				if (w[0] == "look" && n.Length == 0)
				{
					Sce.PlayStation.HighLevel.UI.UISystem.PrintLook();
					Sce.PlayStation.HighLevel.GameEngine2D.Director.PrintLook();
					return null;
				}
				if (w[0] == "quit" && n.Length == 0)
				{
					if (typed)
						throw new OperationCanceledException("quit");
					Console.Out.Flush();
					System.Environment.Exit(0);
				}
			}
			Console.WriteLine("? cannot read: " + line);
			return null;
		}

		private static List<TouchData> At(float px, float py, TouchStatus status)
		{
			TouchData d = new TouchData();
			d.ID = 0;
			d.Status = status;
			d.X = px / 960f - 0.5f;
			d.Y = py / 544f - 0.5f;
			return new List<TouchData> { d };
		}

		private static IEnumerator<List<TouchData>> Tap(float x, float y)
		{
			yield return At(x, y, TouchStatus.Down);
			yield return At(x, y, TouchStatus.Up);
			yield return new List<TouchData>();
		}

		private static IEnumerator<List<TouchData>> Drag(float[] p)
		{
			float x = p[0], y = p[1];
			yield return At(x, y, TouchStatus.Down);
			for (int i = 2; i < p.Length; i += 2)
			{
				float dx = p[i] - x, dy = p[i + 1] - y;
				// A typed drag stands in for a finger by moving in steps of at most 8 pixels, one
				// frame each. For example, going from (0,0) to (30,40) covers 50 pixels, which
				// gives ceil(6.25) = 7 Move frames.
				int steps = (int)Math.Ceiling(Math.Sqrt(dx * dx + dy * dy) / 8.0);
				for (int s = 1; s <= steps; s++)
					yield return At(x + dx * s / steps, y + dy * s / steps, TouchStatus.Move);
				x = p[i];
				y = p[i + 1];
			}
			yield return At(x, y, TouchStatus.Up);
			yield return new List<TouchData>();
		}

		private static IEnumerator<List<TouchData>> Wait(float seconds)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (clock.Elapsed.TotalSeconds < seconds)
				yield return new List<TouchData>();
		}
	}
}
