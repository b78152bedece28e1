/*
 * Builds the achievements screen: a full-size background, a home button, three tab buttons and a
 * 3x3 grid of icon, title and description widgets that shows nine achievements at a time. The
 * constructor sets the design size first, then creates every widget, wires the tab handlers and
 * fills the grid with page 1. Each tab handler moves one shared 'selected' overlay onto its button
 * and calls DisplayAchievementsPage with page 1, 2 or 3. That method maps the page to nine
 * consecutive achievement numbers and takes each cell's icon and title from the two static
 * lookups, GetAchievementIcon and GetAchievementHeader. Unlock state is read from
 * Globals.achievements.achievementsUnlocked each time a page is shown, so pressing a tab again
 * picks up newly unlocked achievements.
 */
using System;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;

namespace Underline

{
       /// <summary>
       /// A UI Scene that reuses one grid of widgets for all three achievement pages; when the tab
       /// changes, only the grid's images and texts change, and no widgets are created or removed.
       /// </summary>
       public class Achievements : Scene
       {
		private ImageBox background;
		/// <summary>
		/// A single overlay drawn over the active tab; the tab handlers swap its image and position
		/// instead of creating a new widget for each tab.
		/// </summary>
		private ImageBox selected;
		private Button wordsButton;
		private Button speedButton;
		private Button globalButton;
		private Button homeButton;
		/// <summary>
		/// Icon cells indexed [x, y], with x as the column 0–2 and y as the row 0–2; despite the
		/// name, pages 2 and 3 reuse these same cells.
		/// </summary>
		private ImageBox[,] achievementsPage1;
		/// <summary>
		/// The title and description labels use the same [x, y] indexing as achievementsPage1, so
		/// one pair of loop counters addresses all three arrays for a cell.
		/// </summary>
		private Label[,] achievementsPage1Header;
		private Label[,] achievementsPage1Text;
		/// <summary>
		/// One player shared by all four button handlers; its volume is read from the global
		/// settings only once, in the constructor, so this scene instance does not pick up a later
		/// settings change.
		/// </summary>
		private SoundPlayer sound;
		/// <summary>
		/// Set by SetWidgetLayout and read only by the orientation switches in onShowing and
		/// onShown.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;


		public Achievements()
		{
			// Runs before any widget is built; it sets DesignWidth and DesignHeight to the 960x544
			// horizontal layout that all the hard-coded positions below assume.
			InitializeWidget();
			
			// Sets click sound to play when button is pressed //
			Sound clickSound = new Sound("/Application/assets/Sounds/button-click.wav");
			// The click player is created once here and replayed by every handler, so the wav is
			// not loaded again on each press.
			sound = clickSound.CreatePlayer();
			sound.Volume = Globals.gameSettings.SfxVolume;

					///<summary>
					///BACKGROUND: ImageBox
					///</summary>
					background = new ImageBox();
					background.Name = "Background";
					background.Image = new ImageAsset("/Application/assets/UI/Achievements/bg-achievements.png");
					background.SetPosition(0f, 0f);
					// Covers the whole 960x544 design area from the top-left corner, matching the
					// design size set by InitializeWidget.
					background.SetSize(960f, 544f);
					background.Anchors = Anchors.None;
					background.Visible = true;


					///<summary>
					///HOME BUTTON: Button
					///</summary>
					homeButton = new Button();
					homeButton.Name = "HomeBtn";
					homeButton.IconImage = null;
					homeButton.Style = ButtonStyle.Custom;
					homeButton.CustomImage = new CustomButtonImageSettings
					{
						BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Achievements/btn-mainmenu-notext-off.png"),
						BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Achievements/btn-mainmenu-notext-on.png"),
						BackgroundDisabledImage = null,
						BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
					};
					// With a MiddleCenter pivot, SetPosition places the button's centre rather
					// than its corner, so this 102x102 button is centred at (860, 100) in the
					// upper right of the 960-wide screen.
					homeButton.PivotType = PivotType.MiddleCenter;
					homeButton.SetPosition(860f, 100f);
					homeButton.SetSize(102f, 102f);
					homeButton.Anchors = Anchors.None;
					homeButton.Visible = true;

					///<summary>
					///WORDS BUTTON: Button
					///</summary>
					wordsButton = new Button();
					wordsButton.Name = "WordsButton";
					wordsButton.IconImage = null;
					wordsButton.Style = ButtonStyle.Custom;
					wordsButton.CustomImage = new CustomButtonImageSettings
					{
						BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Achievements/btn-achievements-words-off.png"),
						BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Achievements/btn-achievements-words-on.png"),
						BackgroundDisabledImage = null,
						BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
					};
					wordsButton.PivotType = PivotType.MiddleCenter;
					// The three tab buttons sit side by side at y 201 with centres at 364, 478 and
					// 594, roughly one button width apart, so they form a single strip.
					wordsButton.SetPosition(364f, 201f);
					wordsButton.SetSize(117f, 51f);
					wordsButton.Anchors = Anchors.None;
					wordsButton.Visible = true;

					///<summary>
					///SPEED BUTTON: Button
					///</summary>
					speedButton = new Button();
					speedButton.Name = "SpeedButton";
					speedButton.IconImage = null;
					speedButton.Style = ButtonStyle.Custom;
					speedButton.CustomImage = new CustomButtonImageSettings
					{
						BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Achievements/btn-achievements-speed-off.png"),
						BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Achievements/btn-achievements-speed-on.png"),
						BackgroundDisabledImage = null,
						BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
					};
					speedButton.PivotType = PivotType.MiddleCenter;
					speedButton.SetPosition(478f, 201f);
					speedButton.SetSize(118f, 51f);
					speedButton.Anchors = Anchors.None;
					speedButton.Visible = true;

					///<summary>
					///GLOBAL BUTTON: Button
					///</summary>
					globalButton = new Button();
					globalButton.Name = "GlobalsButton";
					globalButton.IconImage = null;
					globalButton.Style = ButtonStyle.Custom;
					globalButton.CustomImage = new CustomButtonImageSettings
					{
						BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Achievements/btn-achievements-extreme-off.png"),
						BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Achievements/btn-achievements-extreme-on.png"),
						BackgroundDisabledImage = null,
						BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
					};
					globalButton.PivotType = PivotType.MiddleCenter;
					globalButton.SetPosition(594f, 201f);
					globalButton.SetSize(118f, 51f);
					globalButton.Anchors = Anchors.None;
					globalButton.Visible = true;

					///<summary>
					///SELECTED OVERLAY: ImageBox
					///</summary>
					selected = new ImageBox();
					selected.Name = "SelectedOverlay";
					// Starts with the words tab's pressed image at the words button's position,
					// matching the page 1 shown at the end of the constructor. Because the overlay
					// has the same MiddleCenter pivot as the button, copying the button's X and Y
					// places it over that button.
					selected.Image = new ImageAsset("/Application/assets/UI/Achievements/btn-achievements-words-on.png");
					selected.PivotType = PivotType.MiddleCenter;
					selected.SetPosition(wordsButton.X, wordsButton.Y);
					selected.SetSize(117f, 51f);
					selected.Anchors = Anchors.None;
					selected.Visible = true;

                    
					// Linking buttons to functions

					homeButton.ButtonAction += HandleReturnToMenuBtnButtonAction;


					// Each tab handler selects a fixed page: words shows page 1, speed page 2 and
					// global page 3.
					wordsButton.ButtonAction += HandleWordsButtonButtonAction;

					speedButton.ButtonAction += HandleSpeedButtonButtonAction;

					globalButton.ButtonAction += HandleGlobalButtonButtonAction;


					// Add all UI widgets to stage //
					
					this.RootWidget.AddChildLast(background);
					this.RootWidget.AddChildLast(homeButton);	
					this.RootWidget.AddChildLast(wordsButton);
					this.RootWidget.AddChildLast(speedButton);
					this.RootWidget.AddChildLast(globalButton);
					// Added after the three tab buttons, so it comes later in the child list and
					// is drawn over them, making the chosen tab look held down.
					this.RootWidget.AddChildLast(selected);
					
					
					// Initialize achievements UI widgets //
					
					achievementsPage1 = new ImageBox[3,3];
					achievementsPage1Header = new Label[3,3];
					achievementsPage1Text = new Label[3,3];
					
					InitialiseAchievementsPage();
					
					// Display first achievements page //
					
					DisplayAchievementsPage(1);

			// PS VITA ONLY
			foreach (var childWidget in this.RootWidget.Children) {

				// This loop runs after InitialiseAchievementsPage has added the grid, so
				// Utilities.ResizeUI sees the background, the four buttons, the overlay and all 27
				// grid widgets; anything added to RootWidget later is not passed through it.
				Utilities.ResizeUI(childWidget);
			}
			// PS VITA ONLY
		}
		
		// All button functionality //
		
		private void HandleSpeedButtonButtonAction (object sender, TouchEventArgs e)
		{
			// Disposes the overlay's current image before replacing it; the constructor and every
			// tab handler leave an image on the overlay, so Image is not null here.
			sound.Play();
			selected.Image.Dispose();
			selected.Image = new ImageAsset("/Application/assets/UI/Achievements/btn-achievements-speed-on.png");
			selected.SetPosition(speedButton.X, speedButton.Y);
			DisplayAchievementsPage(2);
		}

		/// <summary>
		/// Restores the constructor's starting state: the words image, the words button position
		/// and page 1.
		/// </summary>
		private void HandleWordsButtonButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			selected.Image.Dispose();
			selected.Image = new ImageAsset("/Application/assets/UI/Achievements/btn-achievements-words-on.png");
			selected.SetPosition(wordsButton.X, wordsButton.Y);
			DisplayAchievementsPage(1);
		}

		/// <summary>
		/// The global tab uses the extreme-named artwork and shows page 3, achievement numbers 18
		/// to 26.
		/// </summary>
		private void HandleGlobalButtonButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			selected.Image.Dispose();
			selected.Image = new ImageAsset("/Application/assets/UI/Achievements/btn-achievements-extreme-on.png");
			selected.SetPosition(globalButton.X, globalButton.Y);
			DisplayAchievementsPage(3);
		}
		
		

		
		/// <summary>
		/// Parameterless overload used by the constructor; it always chooses the horizontal layout.
		/// </summary>
		private void InitializeWidget()
		{
			InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		// Returns an achievement's graphic, depending on it's unlocked status //
		
		public static ImageAsset GetAchievementIcon(int id, AchievementIDs type)
		{
			// id selects the entry in achievementsUnlocked, and type selects the artwork; every
			// case tests that same array slot to choose between the -on and -off file. Each call
			// returns a new ImageAsset that the caller owns and must dispose, and
			// DisplayAchievementsPage passes the same number as both arguments.
			switch(type)
			{
				// For example, k1000Words gives achievement-word-1000-on.png when
				// achievementsUnlocked[id] is true and achievement-word-1000-off.png when it is
				// false.
				case AchievementIDs.k1000Words:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-1000-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-1000-off.png");
					}
				case AchievementIDs.k10000Words:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-10000-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-10000-off.png");
					}
                case AchievementIDs.k100000Words:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-100000-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-100000-off.png");
					}
				case AchievementIDs.k4LetterWord:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-4-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-4-off.png");
					}
				case AchievementIDs.k5LetterWord:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-5-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-5-off.png");
					}
				case AchievementIDs.k6LetterWord:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-6-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-6-off.png");
					}
				case AchievementIDs.kAZAchievement:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-az-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-az-off.png");
					}
				case AchievementIDs.kUnderlineAchievement:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-underline-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-underline-off.png");
					}
                case AchievementIDs.kAlbinoPixelAchievement:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-ap-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-word-ap-off.png");
					}
				case AchievementIDs.kCreate8Words:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-8-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-8-off.png");
					}
				case AchievementIDs.kCreate14Words:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-14-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-14-off.png");
					}
				case AchievementIDs.kCreate20Words:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-20-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-20-off.png");
					}
				case AchievementIDs.kEarn2xMultiplier:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-2x-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-2x-off.png");
					}
				case AchievementIDs.kEarn3xMultiplier:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-3x-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-3x-off.png");
					}
                case AchievementIDs.kEarn4xMultiplier:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-4x-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-4x-off.png");
					}
                case AchievementIDs.kAverage8Words:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-min8-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-min8-off.png");
					}
				case AchievementIDs.kAverage10Words:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-min10-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-min10-off.png");
					}
				case AchievementIDs.kAverage12Words:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-min12-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-speed-min12-off.png");
					}
				case AchievementIDs.k100GamesPlayed:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-100games-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-100games-off.png");
					}
				case AchievementIDs.kEarn5GoldTiles:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-gold-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-gold-off.png");
					}
				case AchievementIDs.kScoreOver100k:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-100k-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-100k-off.png");
					}
				case AchievementIDs.kScoreOver25kNoAutoHint:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-25k-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-25k-off.png");
					}
				case AchievementIDs.kOver100WordsSingleWordMode:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-wordsonce-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-wordsonce-off.png");
					}
				case AchievementIDs.k50WordsWordsearchMode:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-wordsearch50-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-wordsearch50-off.png");
					}
				case AchievementIDs.kBonusChain:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-chaining-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-chaining-off.png");
					}
				case AchievementIDs.kOver4MinsTimeAttack:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-timeattack-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-timeattack-off.png");
					}
				case AchievementIDs.kPlayedWordsStartingWithEveryLetter:
					if (Globals.achievements.achievementsUnlocked[id])
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-dictionary-on.png");	
					}
					else
					{
						return new ImageAsset("/Application/assets/UI/Achievements/achievement-hardcore-dictionary-off.png");
					}
			}
			
			// Reached only for a type with no case, which leaves that icon cell empty; on the next
			// redraw, DisplayAchievementsPage's null check skips Dispose for that cell.
			return null;
		}
		
		
		
		// Initializes all UI widgets on achievements screen //
		
		public void InitialiseAchievementsPage()
		{
			// x is the column and y the row; x advances on each pass and wraps to 0 after 2,
			// incrementing y, so the nine passes fill (0,0), (1,0), (2,0), (0,1) and so on up to
			// (2,2).
			int x = 0;
			int y = 0;
			
			// Initializes 3x3 grid of achievements //
			
			for (int n = 0; n < 9; n++)
			{
					///<summary>
					///ACHIEVEMENT IMAGE: ImageBox
					///</summary>
					achievementsPage1[x,y] = new ImageBox();
					achievementsPage1[x,y].Name = "AchievementsPg1(" + x + "," + y + ")";
					// Left null so that the first DisplayAchievementsPage call finds no image to
					// dispose.
					achievementsPage1[x,y].Image = null;
					// Cells are 302 apart horizontally and 92 apart vertically; for example, cell
					// (2,1) puts its icon at (649, 350), its title at (819, 362) and its
					// description at (819, 392).
					achievementsPage1[x,y].SetPosition(45f + x*302, 258f + y*92); 
					achievementsPage1[x,y].SetSize(70f, 70f);
					achievementsPage1[x,y].Anchors = Anchors.None;
					achievementsPage1[x,y].Visible = true;
				
					///<summary>
					///ACHIEVEMENT HEADER: Label
					///</summary>
					achievementsPage1Header[x,y] = new Label();
					achievementsPage1Header[x,y].Name = "AchievementsPg1Header(" + x + "," + y + ")";
					achievementsPage1Header[x,y].PivotType = PivotType.MiddleCenter;
					achievementsPage1Header[x,y].LineBreak = LineBreak.Word;
					achievementsPage1Header[x,y].SetPosition(215f + x*302, 270f + y*92);
					achievementsPage1Header[x,y].SetSize(185f, 80f);
					achievementsPage1Header[x,y].Anchors = Anchors.None;
					// Each label gets its own UIFont instance: 27-point bold for titles here and
					// 19-point regular for descriptions below.
					achievementsPage1Header[x,y].Font = new UIFont("/Application/assets/OpenSans-Regular.ttf", 27, Sce.PlayStation.Core.Imaging.FontStyle.Bold);
					achievementsPage1Header[x,y].TextColor = new UIColor(0f, 0f, 0f, 1f);
					achievementsPage1Header[x,y].HorizontalAlignment = HorizontalAlignment.Left;
					// Text starts empty and is filled in by DisplayAchievementsPage.
					achievementsPage1Header[x,y].Text = "";
				
					///<summary>
					///ACHIEVEMENT TEXT: Label
					///</summary>
					achievementsPage1Text[x,y] = new Label();
					achievementsPage1Text[x,y].Name = "AchievementsPg1Label(" + x + "," + y + ")";
					achievementsPage1Text[x,y].PivotType = PivotType.MiddleCenter;
					achievementsPage1Text[x,y].LineBreak = LineBreak.Word;
					// Same x as the title but 30 lower, so the description reads under the title
					// within the same cell.
					achievementsPage1Text[x,y].SetPosition(215f + x*302, 300f + y*92);
					achievementsPage1Text[x,y].SetSize(185f, 80f);
					achievementsPage1Text[x,y].Anchors = Anchors.None;
					achievementsPage1Text[x,y].Font = new UIFont("/Application/assets/OpenSans-Regular.ttf", 19, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
					achievementsPage1Text[x,y].TextColor = new UIColor(0.25f, 0.25f, 0.25f, 1f);
					achievementsPage1Text[x,y].HorizontalAlignment = HorizontalAlignment.Left;
					achievementsPage1Text[x,y].Text = "";
				
					// Add achievements widgets to stage //
					
					this.RootWidget.AddChildLast(achievementsPage1[x,y]);
					this.RootWidget.AddChildLast(achievementsPage1Header[x,y]);
					this.RootWidget.AddChildLast(achievementsPage1Text[x,y]);
					
					x++;
					
					if (x >= 3)
					{
						x = 0;
						y++;
					}
			}
		}
		
		// Returns achievement's title depending on enum ID //
		
		public static string GetAchievementHeader(AchievementIDs currentID)
		{
			// Maps an achievement to its short title; any value without a case, such as an int
			// cast to the enum that matches no named member, gets the placeholder 'Header'.
			string headerText = "";
			
			switch(currentID)
			{
				case AchievementIDs.k1000Words:
					headerText = "1000 Words";
				break;
				case AchievementIDs.k10000Words:
					headerText = "10000 Words";
				break;
				case AchievementIDs.k100000Words:
					headerText = "100000 Words";
				break;
				case AchievementIDs.k4LetterWord:
					// The 4, 5 and 6 letter word achievements are titled Bronze, Silver and Gold.
					headerText = "Bronze";
				break;
				case AchievementIDs.k5LetterWord:
					headerText = "Silver";
				break;
				case AchievementIDs.k6LetterWord:
					headerText = "Gold";
				break;
				case AchievementIDs.kAZAchievement:
					headerText = "A-Z";
				break;
				case AchievementIDs.kUnderlineAchievement:
					headerText = "Underline";
				break;
				case AchievementIDs.kAlbinoPixelAchievement:
					headerText = "Albino Pixel";
				break;
				case AchievementIDs.kCreate8Words:
					headerText = "8 WPM";
				break;
				case AchievementIDs.kCreate14Words:
					headerText = "14 WPM";
				break;
				case AchievementIDs.kCreate20Words:
					headerText = "20 WPM";
				break;
				case AchievementIDs.kEarn2xMultiplier:
					headerText = "2x Multiplier";
				break;
				case AchievementIDs.kEarn3xMultiplier:
					headerText = "3x Multiplier";
				break;
				case AchievementIDs.kEarn4xMultiplier:
					headerText = "4x Multiplier";
				break;
				case AchievementIDs.kAverage8Words:
					headerText = "8 Word average";
				break;
				case AchievementIDs.kAverage10Words:
					headerText = "10 Word average";
				break;
				case AchievementIDs.kAverage12Words:
					headerText = "12 Word average";
				break;
				case AchievementIDs.k100GamesPlayed:
					headerText = "Century";
				break;
				case AchievementIDs.kEarn5GoldTiles:
					headerText = "Going for gold";
				break;
				case AchievementIDs.kScoreOver100k:
					headerText = "Scoring for fun";
				break;
				case AchievementIDs.kScoreOver25kNoAutoHint:
					headerText = "Who needs hints?";
				break;
				case AchievementIDs.kOver100WordsSingleWordMode:
					headerText = "100 words";
				break;
				case AchievementIDs.k50WordsWordsearchMode:
					headerText = "Wordsearch";
				break;
				case AchievementIDs.kBonusChain:
					headerText = "Chain reaction";
				break;
				case AchievementIDs.kOver4MinsTimeAttack:
					headerText = "Pacesetter";
				break;
				case AchievementIDs.kPlayedWordsStartingWithEveryLetter:
					headerText = "Bookworm";
				break;
				default:
					headerText = "Header";
				break;
			}
			
			return headerText;
		}
		
		// Updates achievements screen with correct text and icons //
		
		public void DisplayAchievementsPage(int pageNum)
		{
			// pageNum selects nine consecutive achievement numbers: index = (pageNum - 1) * 9, so
			// page 1 covers 0–8, page 2 covers 9–17 and page 3 covers 18–26.
			int x = 0;
			int y = 0;
			int index = (pageNum - 1)*9;
			
			for (int n = index; n < 9+index; n++)
			{
				// The loop number is cast directly to AchievementIDs, so the achievement shown in
				// each cell depends only on the enum's numeric values; reordering or inserting
				// enum members moves achievements between pages and cells.
				AchievementIDs ID = (AchievementIDs)n;
				
				// Frees the icon from the previously shown page before assigning the new one; the
				// null check covers the first call after InitialiseAchievementsPage and any cell
				// whose lookup returned null.
				if (achievementsPage1[x,y].Image != null)
					achievementsPage1[x,y].Image.Dispose();
				// n serves both as the unlock index and, through ID, as the artwork choice, so the
				// unlocked flag read is the one at the achievement's enum value.
				achievementsPage1[x,y].Image = Achievements.GetAchievementIcon(n, ID);
				achievementsPage1Header[x,y].Text = Achievements.GetAchievementHeader(ID);
				
				// Descriptions are set here rather than in a lookup like GetAchievementHeader; a
				// value with no case shows 'Achievement To Be Added', alongside the 'Header' title
				// and the null icon from the other two lookups.
				switch(ID)
				{
					case AchievementIDs.k1000Words:
						achievementsPage1Text[x,y].Text = "Create 1000 words while playing Underline";
					break;
					case AchievementIDs.k10000Words:
						achievementsPage1Text[x,y].Text = "Create 10000 words while playing Underline";
					break;
					case AchievementIDs.k100000Words:
						achievementsPage1Text[x,y].Text = "Create 100000 words while playing Underline";
					break;
					case AchievementIDs.k4LetterWord:
						achievementsPage1Text[x,y].Text = "Create a 4 letter word to gain a bronze bonus";
					break;
					case AchievementIDs.k5LetterWord:
						achievementsPage1Text[x,y].Text = "Create a 5 letter word to gain a silver bonus";
					break;
					case AchievementIDs.k6LetterWord:
						achievementsPage1Text[x,y].Text = "Create a 6 letter word to gain a gold bonus";
					break;
					case AchievementIDs.kAZAchievement:
						achievementsPage1Text[x,y].Text = "Use every letter at least once in a game";
					break;
					case AchievementIDs.kUnderlineAchievement:
						achievementsPage1Text[x,y].Text = "Create the word 'Underline' during gameplay";
					break;
					case AchievementIDs.kAlbinoPixelAchievement:
						achievementsPage1Text[x,y].Text = "Create the words 'Albino' & 'Pixel' in the same game";
					break;
					case AchievementIDs.kCreate8Words:
						achievementsPage1Text[x,y].Text = "Average 8 words per minute";
					break;
					case AchievementIDs.kCreate14Words:
						achievementsPage1Text[x,y].Text = "Average 14 words per minute";
					break;
					case AchievementIDs.kCreate20Words:
						achievementsPage1Text[x,y].Text = "Average 20 words per minute";
					break;
					case AchievementIDs.kEarn2xMultiplier:
						achievementsPage1Text[x,y].Text = "Earn a 2x Multiplier";
					break;
					case AchievementIDs.kEarn3xMultiplier:
						achievementsPage1Text[x,y].Text = "Earn a 3x Multiplier";
					break;
					case AchievementIDs.kEarn4xMultiplier:
						achievementsPage1Text[x,y].Text = "Earn a 4x Multiplier";
					break;
					case AchievementIDs.kAverage8Words:
						achievementsPage1Text[x,y].Text = "Average 8 words per minute over a whole game";
					break;
					case AchievementIDs.kAverage10Words:
						achievementsPage1Text[x,y].Text = "Average 10 words per minute over a whole game";
					break;
					case AchievementIDs.kAverage12Words:
						achievementsPage1Text[x,y].Text = "Average 12 words per minute over a whole game";
					break;
					case AchievementIDs.k100GamesPlayed:
						achievementsPage1Text[x,y].Text = "Played 100 games of Underline";
					break;
					case AchievementIDs.kEarn5GoldTiles:
						achievementsPage1Text[x,y].Text = "Earn 5 or more gold tiles in a game";
					break;
					case AchievementIDs.kScoreOver100k:
						achievementsPage1Text[x,y].Text = "Score over 100,000 points in a classic mode game";
					break;
					case AchievementIDs.kScoreOver25kNoAutoHint:
						achievementsPage1Text[x,y].Text = "Score over 25,000 points with auto hint disabled";
					break;
					case AchievementIDs.kOver100WordsSingleWordMode:
						achievementsPage1Text[x,y].Text = "Find over 100 words with word repeat disabled";
					break;
					case AchievementIDs.k50WordsWordsearchMode:
						achievementsPage1Text[x,y].Text = "Find over 50 words in a game of wordsearch mode";
					break;
					case AchievementIDs.kBonusChain:
						achievementsPage1Text[x,y].Text = "Chain a bronze, silver and gold tile explosion";
					break;
					case AchievementIDs.kOver4MinsTimeAttack:
						achievementsPage1Text[x,y].Text = "Survive more than 4 minutes in a time attack game";
					break;
					case AchievementIDs.kPlayedWordsStartingWithEveryLetter:
						achievementsPage1Text[x,y].Text = "Use all letters from A-Z for starting words in a game";
					break;
					default:
						achievementsPage1Text[x,y].Text = "Achievement To Be Added";
					break;
				}
				
					
				// Uses the same wrapping as InitialiseAchievementsPage: on page 2, n = 9 fills
				// (0,0), n = 11 fills (2,0) and n = 12 wraps to (0,1).
				x++;
					
				if (x >= 3)
				{
						x = 0;
						y++;
				}
			}
		}
		

		/// <summary>
		/// Plays the click, then builds a new MainMenu and switches to it with a smooth crossfade;
		/// each press constructs a fresh MainMenu instance.
		/// </summary>
		private void HandleReturnToMenuBtnButtonAction (object sender, TouchEventArgs e)
		{
			// Play click sound //
			
			sound.Play();
			
			
			// When clicked changes scene to main menu //
			
			MainMenu mainMenu = new MainMenu();
			CrossFadeTransition menuTrans = new CrossFadeTransition(200.0f, CrossFadeTransitionInterpolator.Smooth);
			UISystem.SetScene(mainMenu, menuTrans);
		}
		
		/// <summary>
		/// Called once from the constructor through the parameterless overload, before any widget
		/// exists.
		/// </summary>
		private void InitializeWidget(LayoutOrientation orientation)
		{
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}

		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			// Vertical swaps the design dimensions to 544x960; an orientation with no case leaves
			// DesignWidth and DesignHeight unchanged, but the value is still stored in
			// _currentLayoutOrientation.
			switch(orientation) {
			case LayoutOrientation.Vertical:
				DesignWidth = 544f;
				DesignHeight = 960f;
				break;
			case LayoutOrientation.Horizontal:
				DesignWidth = 960f;
				DesignHeight = 544f;
				break;
			}
			_currentLayoutOrientation = orientation;
		}

		public void UpdateLanguage()
		{
		}

		private void onShowing(object sender, EventArgs e)
		{
			switch(_currentLayoutOrientation) {
			}
		}

		private void onShown(object sender, EventArgs e)
		{
			switch(_currentLayoutOrientation) {
			}
		}
	}
}
