// Stand-in of the PlayStation Mobile SDK (headless): written from the game's calls.
using System;
using System.Diagnostics;
using System.IO;

namespace Sce.PlayStation.Core.Audio
{
	public enum SoundStatus { Stopped, Playing, Paused }
	public enum BgmStatus { Stopped, Playing, Paused }

	// No speaker: a player only keeps its state and the real time it has played.
	internal class Playback
	{
		internal double Length;
		internal bool Loop;
		private readonly Stopwatch clock = new Stopwatch();
		private int state;

		internal Playback(double length)
		{
			Length = length;
		}

		// Length in seconds from a WAV header (data size / byte rate); unknown (endless) for other files.
		internal static double Measure(string fileName)
		{
			double length = double.PositiveInfinity;
			if (!File.Exists(fileName))
				throw new FileNotFoundException("File not found", fileName);
			byte[] b = File.ReadAllBytes(fileName);
			double byteRate = 0;
			for (int i = 12; b.Length > 8 && i + 8 <= b.Length && b[0] == 'R' && b[1] == 'I'; )
			{
				string id = System.Text.Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (size < 0)
					break;
				if (id == "fmt " && i + 20 <= b.Length)
					byteRate = BitConverter.ToInt32(b, i + 16);
				if (id == "data" && byteRate > 0)
					length = size / byteRate;
				i += 8 + size + (size & 1);
			}
			return length;
		}

		internal int State
		{
			get
			{
				if (state == 1 && !Loop && clock.Elapsed.TotalSeconds >= Length)
					Stop();
				return state;
			}
		}

		internal void Play()
		{
			clock.Restart();
			state = 1;
		}

		internal void Resume()
		{
			if (State == 0)
				clock.Reset();
			clock.Start();
			state = 1;
		}

		internal void Pause()
		{
			if (State == 1)
			{
				clock.Stop();
				state = 2;
			}
		}

		internal void Stop()
		{
			clock.Reset();
			state = 0;
		}
	}

	public class Sound : IDisposable
	{
		private readonly double length;

		public Sound(string fileName)
		{
			length = Playback.Measure(fileName);
		}

		public SoundPlayer CreatePlayer() { return new SoundPlayer(new Playback(length)); }
		public void Dispose() { }
	}

	public class SoundPlayer : IDisposable
	{
		private readonly Playback playback;
		internal SoundPlayer(Playback playback) { this.playback = playback; Volume = 1f; }
		/// <summary>
		/// Volume is only stored and changes nothing, since this stub has no output; the SDK's
		/// player sets how loud its sound is heard.
		/// </summary>
		public float Volume { get; set; }
		public bool Loop { get { return playback.Loop; } set { playback.Loop = value; } }
		public SoundStatus Status { get { return (SoundStatus)playback.State; } }
		public void Play() { playback.Play(); }
		public void Resume() { playback.Resume(); }
		public void Pause() { playback.Pause(); }
		public void Stop() { playback.Stop(); }
		public void Dispose() { }
	}

	public class Bgm : IDisposable
	{
		private readonly double length;

		public Bgm(string fileName)
		{
			length = Playback.Measure(fileName);
		}

		public BgmPlayer CreatePlayer() { return new BgmPlayer(new Playback(length)); }
		public void Dispose() { }
	}

	public class BgmPlayer : IDisposable
	{
		private readonly Playback playback;
		internal BgmPlayer(Playback playback) { this.playback = playback; Volume = 1f; }
		/// <summary>
		/// As with SoundPlayer.Volume, the value is only kept, whereas the SDK's BgmPlayer changes
		/// the music's loudness.
		/// </summary>
		public float Volume { get; set; }
		public bool Loop { get { return playback.Loop; } set { playback.Loop = value; } }
		public BgmStatus Status { get { return (BgmStatus)playback.State; } }
		public void Play() { playback.Play(); }
		public void Resume() { playback.Resume(); }
		public void Pause() { playback.Pause(); }
		public void Stop() { playback.Stop(); }
		public void Dispose() { }
	}
}
