using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;

namespace Underline
{
	public class AppMain
	{
		public static GraphicsContext graphics;
		public static List<TouchData> touchData;
		/* <summary>
		 * This is the main entry point for the entire games
		 * engine. Everything initialises and runs from here. 
		 * All one time code runs during this method, and the
		 * update, input and render loop runs constantly till
		 * the games is quit.
		 * </summary>
		*/
		public static void Main (string[] args)
		{
			graphics = new GraphicsContext();
			// The Director must be set up first, because UISystem below is initialised on the
			// context the Director exposes.
			Director.Initialize(500, 400, graphics);
			float pixelDensity = getPixelDensity(graphics);
			UISystem.Initialize (Director.Instance.GL.Context, pixelDensity);
			Sce.PlayStation.HighLevel.GameEngine2D.Scene scene = new Sce.PlayStation.HighLevel.GameEngine2D.Scene();
			Director.Instance.RunWithScene(scene, true);
			SplashScene startScene = new SplashScene();
			// Settings load before any scene is built, since scene constructors read values such
			// as the SFX volume.
			Globals.gameSettings.Load ();
			Globals.achievements.Load ();
			UISystem.SetScene(startScene);
			// GameOver's constructor, for one, stores itself in GameOver.Instance, so building
			// these scenes sets static state even though the locals are never shown.
			MainMenu mMenu = new MainMenu();
			Achievements ach = new Achievements();
			GameOver gO = new GameOver();
			GameSelectScene gSelScene = new GameSelectScene ();
			InGameUI inG = new InGameUI();
			Loading lSceneStart = new Loading ();
			Options oScene = new Options (false);
			PauseScene pScene = new PauseScene ();
			ScoresScene sScene = new ScoresScene (false);
			Tutorial tScene = new Tutorial ();
			WeaponSelectScene wScene = new WeaponSelectScene ();


			while (true) {
				SystemEvents.CheckEvents();
				touchData = Touch.GetData(0);
				UISystem.Update(touchData);
				Director.Instance.Update();
				Director.Instance.GL.Context.Clear();
				// The 2D scene renders before the UI, so UI widgets appear on top.
				Director.Instance.Render();
				UISystem.Render();
				Director.Instance.GL.Context.SwapBuffers();
				Director.Instance.PostSwap();
			}
		}
		
		/* private float getPixelDensity(GraphicsContext graphics)
		 * Works out the UI scale from the screen's size in inches
		 * and its DPI.
		 * */
		static private float getPixelDensity(GraphicsContext graphics)
		{
			float pixelDensity;
			float inchWidth = graphics.Screen.Width / SystemParameters.DisplayDpiX;
			float inchHeight = graphics.Screen.Height / SystemParameters.DisplayDpiY;
			float diagInchSquared = inchWidth * inchWidth + inchHeight * inchHeight;
			// A squared diagonal under 36 means a screen under 6 inches. For 960x544 at 220 DPI,
			// 4.36² + 2.47² ≈ 25.2, so the screen counts as small, and a DPI under 300 gives 1.0.
			if ( diagInchSquared < 36.0f )
			{
				if (SystemParameters.DisplayDpiX < 300.0f)
				{
					pixelDensity = 1.0f;
				}
				else
				{
					pixelDensity = 1.5f;
				}
			}
			else
			{
				if (SystemParameters.DisplayDpiX < 200.0f)
				{
					pixelDensity = 1.0f;
				}
				else
				{
					pixelDensity = 1.5f;
				}
			}
			
			return pixelDensity;
		}
	}
}
