/*
 * Builds a fixed 960x544 local high-score screen with a background, a single navigation button and
 * a 3x3 grid of labels filled from the high-score arrays in Globals.gameSettings. The endOfGame
 * flag picks the button's art, size and handler: one handler pops back to the previous scene and
 * the other switches to a new MainMenu. The constructor must allocate scoresText, then run
 * InitialiseScoresPage to create the labels, and only then call DisplayScoresPage to fill them.
 * The resize pass runs last so that every widget added to the root gets scaled.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.HighLevel.UI;

namespace Underline
{
	public class ScoresScene : Sce.PlayStation.HighLevel.UI.Scene
	{
		// Background
		private ImageBox background;
		private Button homeButton;
		/// <summary>
		/// Indexed [column, row]: column 0 holds classic scores, 1 time attack and 2 wordsearch,
		/// and row is the rank from 0 to 2.
		/// </summary>
		private Label[,] scoresText;
		
		// Sound
		private SoundPlayer sound;
		
		/// <summary>
		/// Written by SetWidgetLayout and switched on by onShowing and onShown.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;
		
		
		//======================================================================
		//								PUBLIC METHODS
		//======================================================================
		/// <summary>
		/// Constructor of the local scores screen
		/// </summary>
		/// <param name="endOfGame">
		/// A <see cref="System.Boolean"/>
		/// </param>
		public ScoresScene(bool endOfGame)
		{
			
			// This sets the design size before any widget is created or positioned.
			InitializeWidget();
			
			// Loading sounds
			Sound clickSound = new Sound("/Application/assets/Sounds/button-click.wav");
			sound = clickSound.CreatePlayer();
			// The volume is read once here, so a later settings change does not reach this player.
			sound.Volume = Globals.gameSettings.SfxVolume;
			
			// Create background
		    background = new ImageBox();
		    background.Name = "Background";
		    background.Image = new ImageAsset("/Application/assets/UI/Scores/bg-scores-local.png");
		    background.SetPosition(0.0f, 0.0f);
		    background.SetSize(960.0f, 544.0f);
			background.Anchors = Anchors.None;
		    background.Visible = true;
			
			// create home button
			homeButton = new Button();
			homeButton.Name = "HomeBtn";
			homeButton.IconImage = null;
		
			// set a custom button image (instead of the standard image provided by the UI system)
			homeButton.Style = ButtonStyle.Custom;
			
			// When true, the button uses the stats art at 102x147; when false, it uses the
			// main-menu art at 102x102.
			switch (endOfGame)
			{
				case true:
					homeButton.CustomImage = new CustomButtonImageSettings()
					{
				        BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Scores/btn-stats-off.png"),
				        BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Scores/btn-stats-on.png"),
				        BackgroundDisabledImage = null,
				        BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
					};
					homeButton.SetSize(102.0f, 147.0f);
					break;
				
				case false:
					homeButton.CustomImage = new CustomButtonImageSettings()
					{
				        BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Achievements/btn-mainmenu-notext-off.png"),
				        BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Achievements/btn-mainmenu-notext-on.png"),
				        BackgroundDisabledImage = null,
				        BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
					};
					homeButton.SetSize(102.0f, 102.0f);
					break;
				
				default:
					break;
			}
			
		    
		    homeButton.PivotType = PivotType.MiddleCenter;
		    // With a MiddleCenter pivot, (860, 100) is the button's centre whichever size was
		    // chosen.
		    homeButton.SetPosition(860.0f, 100.0f);
			homeButton.Anchors = Anchors.None;
		    homeButton.Visible = true;
			
			switch (endOfGame)
			{
				case true:
					// The handler follows the same flag as the artwork, so the stats art pops back
					// and the menu art opens the main menu.
					homeButton.ButtonAction += HandleReturnToStatsBtnButtonAction;
					break;
				
				case false:
					homeButton.ButtonAction += HandleReturnToMenuBtnButtonAction;
					break;
				
				default:
					break;
			}
			
			
			// The background is added first so the button and labels follow it in the child order.
			RootWidget.AddChildLast(background);
			RootWidget.AddChildLast(homeButton);
			
			// Initialise the scores text
			scoresText = new Label[3,3];
			// This must run after the array is allocated and before DisplayScoresPage, which only
			// sets text on labels created here.
			InitialiseScoresPage();
			DisplayScoresPage(1);
			
			// Resize UI to current device
			foreach(Widget widget in RootWidget.Children)
			{
				// The loop only covers children present now, so it must stay after all
				// AddChildLast calls; widgets added later would not be resized.
				Utilities.ResizeUI(widget);
			}
		}	
	
		// Called to create the scores screen's UI components
		private void InitializeWidget()
		{
			InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		/// <summary>
		/// Set the text of the high score boards
		/// </summary>
		public void InitialiseScoresPage()
		{
			int x = 0, y = 0;
			
			UIFont font = new UIFont("/Application/assets/OpenSans-Regular.ttf", 36, Sce.PlayStation.Core.Imaging.FontStyle.Bold);
			
			// A single loop walks the nine cells row by row: x moves across the columns and wraps
			// to the next row after 3. For example, i = 4 gives x = 1 and y = 1, a position of
			// (532, 377).
			for(int i = 0; i < (3 * 3); i++)
			{
				scoresText[x,y] = new Label();
				scoresText[x,y].Name = "ScoresText(" + x + "," + y + ")";
				scoresText[x,y].PivotType = Sce.PlayStation.HighLevel.UI.PivotType.MiddleCenter;
				scoresText[x,y].LineBreak = Sce.PlayStation.HighLevel.UI.LineBreak.Word;
			    scoresText[x,y].SetPosition((230 + (x * 302)), (295 + (y * 82)));
			    scoresText[x,y].SetSize(200.0f, 80.0f);
				scoresText[x,y].Anchors = Anchors.None;
				// One font instance is shared by all nine labels.
				scoresText[x,y].Font = font;
			    scoresText[x,y].TextColor = new UIColor(1.0f,1.0f,1.0f,1.0f);
			    scoresText[x,y].HorizontalAlignment = HorizontalAlignment.Left;
				// The placeholder remains wherever no positive score replaces it.
				scoresText[x,y].Text = "---";
			
				RootWidget.AddChildLast(scoresText[x,y]);
				
				x++;
				if(x >= 3)
				{
					x = 0;
					y++;
				}
			}
		}
		
		public void DisplayScoresPage(int pageNum)
		{
			int x = 0, y = 0;
			
			// classic
			for (int i = 0; i < 3; i++)
			{
				// Only scores above zero overwrite the placeholder; the first three entries of
				// each array are read, one per rank.
				if (Globals.gameSettings.HighscoresClassic[i] > 0)
				scoresText[x,y].Text = Globals.gameSettings.HighscoresClassic[i].ToString();
				// The column x stays fixed for the mode while y steps down through the ranks.
				y++;
			}
			
			x = 1;
			y = 0;
			// time attack
			for (int i = 0; i < 3; i++)
			{
				if (Globals.gameSettings.HighscoresTimeAttack[i] > 0)
				scoresText[x,y].Text = Globals.gameSettings.HighscoresTimeAttack[i].ToString();
				y++;
			}
			
			x = 2;
			y = 0;
			// wordsearch
			for (int i = 0; i < 3; i++)
			{
				if (Globals.gameSettings.HighscoresWordsearch[i] > 0)
				scoresText[x,y].Text = Globals.gameSettings.HighscoresWordsearch[i].ToString();
				y++;
			}
		}
		
		/// <summary>
		/// Called when returning to stats scene
		/// </summary>
		private void HandleReturnToStatsBtnButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			
			// The pop transition is set before PopScene so that it applies to this pop.
			UISystem.ScenePopTransition = new CrossFadeTransition (0.25f, CrossFadeTransitionInterpolator.EaseOutQuad);

			UISystem.PopScene();
		}
		
		/// <summary>
		/// Called when returning to main menu scene
		/// </summary>
		private void HandleReturnToMenuBtnButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();

			MainMenu tempMainMenuScene = new MainMenu();
			CrossFadeTransition transition = new CrossFadeTransition(200.0f, CrossFadeTransitionInterpolator.EaseOutQuad);
			
			
			// This switches to a freshly built MainMenu instead of popping back, so the menu is
			// created anew each time.
			UISystem.SetScene(tempMainMenuScene, transition);
		}
		
		// Called to create the scores screen's UI components
		private void InitializeWidget(LayoutOrientation orientation)
		{
			SetWidgetLayout(orientation);
			
			UpdateLanguage();
		}
		
		/// <summary>
		/// Sets up the layout for the scores screen's UI components
		/// </summary>
		/// <param name="orientation">
		/// A <see cref="LayoutOrientation"/>
		/// </param>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch (orientation)
			{
				case LayoutOrientation.Vertical:
					// Portrait swaps the design dimensions to 544 wide by 960 tall.
					DesignWidth = 544.0f;
					DesignHeight = 960.0f;
					break;
				
				// Any other orientation uses 960x544, which matches the background image size set
				// in the constructor.
				default:
					DesignWidth = 960.0f;
					DesignHeight = 544.0f;
					break;
			}
			_currentLayoutOrientation = orientation;
		}
		
		public void UpdateLanguage()
		{
		
		}
		
		private void onShowing(object sender, EventArgs e)
		{
			switch (_currentLayoutOrientation)
			{
				case LayoutOrientation.Vertical:
					break;
				
				default:
					break;
			}
		}

		private void onShown(object sender, EventArgs e)
		{
			switch (_currentLayoutOrientation)
			{
				case LayoutOrientation.Vertical:
					break;
				
				default:
					break;
			}
		}
	}
}
