/*
 * Keeps sounds loaded under their file names and plays each request on its own SoundPlayer, which
 * it tracks in playList. Tick, scheduled at a 1.0 interval, disposes players that have stopped.
 * OnExit stops and disposes every player and every sound.
 */
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using System.Collections.Generic;

namespace Underline
{
	public class SoundManager : Node 
	{
	    public Dictionary <string, Sound> sounds;
		private List <SoundPlayer> playList;

		public SoundManager () 
		{
			sounds = new Dictionary <string, Sound> ();
			playList = new List <SoundPlayer> ();

			Scheduler.Instance.Schedule (this, Tick, 1.0f, false, 0);
			this.RegisterDisposeOnExitRecursive ();
		}

		public override void OnExit ()
		{
			for (int i = 0; i < playList.Count; i++) {
				playList [i].Stop ();
				playList [i].Dispose ();
			}
			playList.Clear ();


			foreach(KeyValuePair <string, Sound> element in sounds)
			{
				element.Value.Dispose ();
			}
			sounds.Clear ();


		}

		public void AddSound (string filename)
		{

			// The bare file name is the key, so adding the same name twice makes Dictionary.Add
			// throw.
			sounds.Add(filename, new Sound("/Application/assets/Sounds/" + filename));
		}
		public void PlaySound (string filename)
		{
			// At zero SFX volume no player is created. An unknown name throws
			// KeyNotFoundException.
			if (Globals.gameSettings.SfxVolume > 0f) {
				playList.Add (sounds [filename].CreatePlayer ());
				playList [playList.Count - 1].Volume = Globals.gameSettings.SfxVolume;
				playList [playList.Count - 1].Play ();
			}
		}

		public void StopAllSounds ()
		{
			// Walks backwards so that RemoveAt does not shift entries that are still to be
			// visited.
			for (int i = playList.Count - 1; i >= 0; i--) {
					playList[i].Stop ();
					playList[i].Dispose ();
					playList.RemoveAt(i);
			}
		}

		public void StopSound (string filename)
		{
			
		}

		public void Tick (float dt)
		{
			for (int i = 0; i < playList.Count; i++) {
				if (playList [i].Status == SoundStatus.Stopped) {
					playList [i].Stop ();
					playList [i].Dispose ();
					// i-- steps back so that the entry moving into slot i is checked next.
					playList.RemoveAt (i--);
				}
			}
		}

	}
}
