using System;
using System.IO;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;

namespace Underline
{
	/// <summary>
	/// Shown while a game of Globals.currentGameMode gets ready: one
	/// LoadingState a frame, then the in-game UI and the game scene.
	/// </summary>
	public class Loading : Sce.PlayStation.HighLevel.UI.Scene
	{
		ImageBox bgd;
		/// <summary>
		/// Each update moves one state on, so the word list loads on the third frame.
		/// </summary>
		LoadingState loadingState = LoadingState.LoadingTextures;
		
		public Loading ()
		{
			this.DesignWidth = 960.0f;
			this.DesignHeight = 544.0f;
			
			bgd = new ImageBox();
			bgd.Name = "Background";
			bgd.Image = new ImageAsset("/Application/assets/UI/bg-blank.png");
			bgd.SetPosition(0, 0);
			bgd.SetSize(960, 544);
			bgd.Anchors = Anchors.None;
			bgd.Visible = true;
			
			this.RootWidget.AddChildLast(bgd);
			
			Utilities.ResizeUI(bgd);
		}
		
		protected override void OnUpdate (float elapsedTime)
		{
			base.OnUpdate (elapsedTime);
			
			switch(loadingState)
			{
				// GameScene loads its own textures and animations as it starts
				case LoadingState.LoadingTextures:
					loadingState = LoadingState.LoadingAnimations;
					break;
				case LoadingState.LoadingAnimations:
					loadingState = LoadingState.LoadingWords;
					break;
				case LoadingState.LoadingWords:
					// Every line is trimmed and lower-cased, so a blank line adds an empty word to
					// both lists.
					foreach(string line in File.ReadLines("/Application/assets/words.txt"))
					{
						string word = line.Trim().ToLower();
						Globals.wordList.Add(word);
						Globals.trieList.AddWord(word);
					}
					
					// The in-game UI is set before the game scene replaces this one.
					UISystem.SetScene(new InGameUI());
					Director.Instance.ReplaceScene(new GameScene());
					break;
			}
		}
	}
}
