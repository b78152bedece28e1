/*
 * Builds and runs a four-page tutorial screen as a UI Scene. The constructor sets the 960x544
 * design size, creates the background, the menu, play, previous and next buttons, four tab buttons
 * with a highlight image over the active tab, and then the hidden widgets of all four pages,
 * before showing page 1. The current page lives in currPage. Each tab handler is the one place
 * that sets a complete page state: it picks the visible page, the navigation buttons and the
 * highlight. The previous and next handlers only step currPage and then delegate to the matching
 * tab handler. The play and menu buttons replace this scene with a new GameSelectScene or MainMenu
 * through UISystem.SetScene.
 */
using System;
using System.Linq;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;
namespace Underline
{
	internal class Tutorial: Scene
	{
		/// <summary>
		/// Full-screen background, placed at the origin and sized to match the horizontal design
		/// area.
		/// </summary>
		private ImageBox bgd;
		private Button playBtn;
		private Button returnToMenuBtn;
		/// <summary>
		/// A single player shared by every button's click sound, so a new click restarts the same
		/// player rather than overlapping with another.
		/// </summary>
		private SoundPlayer sound;
		private Button nextBtn;
		private Button prevBtn;
		/// <summary>
		/// Image drawn over the active tab button; the tab handlers swap its image and move it onto
		/// the tab that was tapped.
		/// </summary>
		private ImageBox selectedTab;
		private Button tutorial1Btn;
		private Button tutorial2Btn;
		private Button tutorial3Btn;
		private Button tutorial4Btn;
		
		private ImageBox tutorial1Image;
		private ImageBox tutorial1Header;
		private Label tutorial1Text;
		
		private ImageBox tutorial2Image;
		private Label tutorial2Text;
		
		private ImageBox tutorial3Image;
		private Label tutorial3Text;
		
		private ImageBox tutorial4Image;
		private Label tutorial4Text;
		
		/// <summary>
		/// Page number in the range 1 to 4; the previous and next handlers read it, and each tab
		/// handler overwrites it with its own page.
		/// </summary>
		private int currPage;
		
		/// <summary>
		/// Stored by SetWidgetLayout and read only by the onShowing and onShown switches.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;
		
		public Tutorial()
		{
			// Must run before any widget is placed, since it sets DesignWidth and DesignHeight
			// (960x544 for the horizontal layout), the coordinate space that all the positions
			// below assume.
			this.InitializeWidget();
			currPage = 1;
			Sound sfx = new Sound("/Application/assets/Sounds/button-click.wav");
			sound = sfx.CreatePlayer();
			// The volume is read once, here, so a later change to the setting does not reach a
			// Tutorial instance that already exists.
			sound.Volume = Globals.gameSettings.SfxVolume;
			
			//setup UI elements
			bgd = new ImageBox();
			bgd.Name = "Background";
			bgd.Image = new ImageAsset("/Application/assets/UI/Tutorial/bg-tutorial.png");
			bgd.SetPosition(0,0);
			bgd.SetSize(960,544);
			bgd.Anchors = Anchors.None;
			bgd.Visible = true;
			
			returnToMenuBtn = new Button();
			returnToMenuBtn.Name = "returnToMenuBtn";
			returnToMenuBtn.IconImage = null;
			returnToMenuBtn.Style = ButtonStyle.Custom;
			returnToMenuBtn.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Achievements/btn-mainmenu-notext-off.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Achievements/btn-mainmenu-notext-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			// With a MiddleCenter pivot, SetPosition sets the widget's centre; the 102x102 button
			// at (820,120) therefore covers x 769 to 871 and y 69 to 171.
			returnToMenuBtn.PivotType = PivotType.MiddleCenter;
			returnToMenuBtn.SetPosition(820,120);
			returnToMenuBtn.SetSize(102,102);
			returnToMenuBtn.Anchors = Anchors.None;
			returnToMenuBtn.Visible = true;
			
			playBtn = new Button();
			playBtn.Name = "PlayBtn";
			playBtn.IconImage = null;
			playBtn.Style = ButtonStyle.Custom;
			playBtn.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-play.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-play-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			playBtn.PivotType = PivotType.MiddleCenter;
			// Sits at the same spot as nextBtn; the tab handlers keep exactly one of the two
			// visible, showing play only on page 4.
			playBtn.SetPosition(826,280);
			playBtn.SetSize(72,72);
			playBtn.Anchors = Anchors.None;
			playBtn.Visible = false;
			
			nextBtn = new Button();
			nextBtn.Name = "nextBtn";
			nextBtn.IconImage = null;
			nextBtn.Style = ButtonStyle.Custom;
			nextBtn.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-next.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-next-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			nextBtn.PivotType = PivotType.MiddleCenter;
			nextBtn.SetPosition(826,280);
			nextBtn.SetSize(68,68);
			nextBtn.Anchors = Anchors.None;
			nextBtn.Visible = false;
			
			prevBtn = new Button();
			prevBtn.Name = "prevBtn";
			prevBtn.IconImage = null;
			prevBtn.Style = ButtonStyle.Custom;
			prevBtn.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-prev.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-prev-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			prevBtn.PivotType = PivotType.MiddleCenter;
			// Mirrors nextBtn across the screen at the same height, and starts hidden because the
			// screen opens on page 1.
			prevBtn.SetPosition(134,280);
			prevBtn.SetSize(68,68);
			prevBtn.Anchors = Anchors.None;
			prevBtn.Visible = false;
			
			// Only the scene-leaving buttons are wired here; the tab and navigation handlers are
			// attached later, after the page widgets they touch have been created.
			returnToMenuBtn.ButtonAction += HandleReturnToMenuBtnButtonAction;
			playBtn.ButtonAction += HandlePlayBtnButtonAction;
			
			this.RootWidget.AddChildLast(bgd);
			this.RootWidget.AddChildLast(returnToMenuBtn);
			this.RootWidget.AddChildLast(playBtn);
			
			tutorial1Btn = new Button();
			tutorial1Btn.Name = "tutorial1Btn";
			tutorial1Btn.IconImage = null;
			tutorial1Btn.Style = ButtonStyle.Custom;
			tutorial1Btn.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-tab1.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-tab1-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			tutorial1Btn.PivotType = PivotType.MiddleCenter;
			// The tab centres are 60 apart (390, 450, 510, 570) and each tab is 58 wide, which
			// leaves a 2-pixel gap between neighbouring tabs.
			tutorial1Btn.SetPosition(390,201);
			tutorial1Btn.SetSize(58,51);
			tutorial1Btn.Anchors = Anchors.None;
			tutorial1Btn.Visible = true;
			
			tutorial2Btn = new Button();
			tutorial2Btn.Name = "tutorial2Btn";
			tutorial2Btn.IconImage = null;
			tutorial2Btn.Style = ButtonStyle.Custom;
			tutorial2Btn.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-tab2.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-tab2-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			tutorial2Btn.PivotType = PivotType.MiddleCenter;
			tutorial2Btn.SetPosition(450,201);
			tutorial2Btn.SetSize(58,51);
			tutorial2Btn.Anchors = Anchors.None;
			tutorial2Btn.Visible = true;
			
			tutorial3Btn = new Button();
			tutorial3Btn.Name = "tutorial3Btn";
			tutorial3Btn.IconImage = null;
			tutorial3Btn.Style = ButtonStyle.Custom;
			tutorial3Btn.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-tab3.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-tab3-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			tutorial3Btn.PivotType = PivotType.MiddleCenter;
			tutorial3Btn.SetPosition(510,201);
			tutorial3Btn.SetSize(58,51);
			tutorial3Btn.Anchors = Anchors.None;
			tutorial3Btn.Visible = true;
			
			tutorial4Btn = new Button();
			tutorial4Btn.Name = "tutorial4Btn";
			tutorial4Btn.IconImage = null;
			tutorial4Btn.Style = ButtonStyle.Custom;
			tutorial4Btn.CustomImage = new CustomButtonImageSettings() {
				BackgroundNormalImage = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-tab4.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-tab4-on.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			tutorial4Btn.PivotType = PivotType.MiddleCenter;
			tutorial4Btn.SetPosition(570,201);
			tutorial4Btn.SetSize(58,51);
			tutorial4Btn.Anchors = Anchors.None;
			tutorial4Btn.Visible = true;
			
			//header for tutorial tabs
			selectedTab = new ImageBox();
			selectedTab.Name = "selectedTab";
			// Starts on tab 1's pressed image at tab 1's position, matching the page shown first;
			// the four tab handlers use the same image paths and coordinates.
			selectedTab.Image = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-tab1-on.png");
			selectedTab.PivotType = PivotType.MiddleCenter;
			selectedTab.SetPosition(390,201);
			selectedTab.SetSize(58,51);
			selectedTab.Anchors = Anchors.None;
			selectedTab.Visible = true;
			
			this.RootWidget.AddChildLast(tutorial1Btn);
			this.RootWidget.AddChildLast(tutorial2Btn);
			this.RootWidget.AddChildLast(tutorial3Btn);
			this.RootWidget.AddChildLast(tutorial4Btn);
			
			this.RootWidget.AddChildLast(nextBtn);
			this.RootWidget.AddChildLast(prevBtn);
			
			// Added after the four tab buttons, so it comes later than them in the root's child
			// list.
			this.RootWidget.AddChildLast(selectedTab);
			
			//init tutorial pages
			InitPage1();
			InitPage2();
			InitPage3();
			InitPage4();
			
			// Page 1 is shown directly rather than through HandleTutorial1BtnButtonAction, so no
			// click sound plays when the screen opens; currPage was already set to 1 above.
			DisplayPage1(true);
			prevBtn.Visible = false;
			nextBtn.Visible = true;
			playBtn.Visible = false;
			
			//now hook up button actions for tutorials
			tutorial1Btn.ButtonAction += HandleTutorial1BtnButtonAction;
			tutorial2Btn.ButtonAction += HandleTutorial2BtnButtonAction;
			tutorial3Btn.ButtonAction += HandleTutorial3BtnButtonAction;
			tutorial4Btn.ButtonAction += HandleTutorial4BtnButtonAction;
			nextBtn.ButtonAction += HandleNextBtnButtonAction;
			prevBtn.ButtonAction += HandlePrevBtnButtonAction;
			
			// Only the widgets that are direct children of RootWidget at this point go through
			// ResizeUI, so a widget added after the constructor, or nested inside another widget,
			// would not be passed to it.
			foreach(var child in this.RootWidget.Children)
			{
				Utilities.ResizeUI(child);
			}
		}
		
		#region prev and next
		/// <summary>
		/// Does nothing on page 1. Otherwise it decrements currPage and calls the matching tab
		/// handler, which plays the sound and sets currPage again to the same value. For example,
		/// currPage 3 becomes 2, and HandleTutorial2BtnButtonAction then shows page 2 with both
		/// arrows. After the decrement the page can only be 1 to 3, so page 4 is never a case here.
		/// </summary>
		private void HandlePrevBtnButtonAction (object sender, TouchEventArgs e)
		{
			if(currPage > 1)
			{
				currPage--;
				if(currPage == 1)
				{
					HandleTutorial1BtnButtonAction(sender, e);
				}
				else if(currPage == 2)
				{
					HandleTutorial2BtnButtonAction(sender, e);
				}				
				else if(currPage == 3)
				{
					HandleTutorial3BtnButtonAction(sender, e);
				}
			}
		}
		
		/// <summary>
		/// Does nothing on page 4. Otherwise it increments currPage and delegates to the tab
		/// handler for that page. For example, 1 becomes 2 and HandleTutorial2BtnButtonAction runs,
		/// which hides page 1 and reveals prevBtn. After the increment the page can only be 2 to 4.
		/// </summary>
		private void HandleNextBtnButtonAction (object sender, TouchEventArgs e)
		{
			if(currPage < 4)
			{
				currPage++;
				if(currPage == 2)
				{
					HandleTutorial2BtnButtonAction(sender, e);
				}				
				else if(currPage == 3)
				{
					HandleTutorial3BtnButtonAction(sender, e);
				}				
				else if(currPage == 4)
				{
					HandleTutorial4BtnButtonAction(sender, e);
				}
			}
		}
		#endregion
		
		#region tutorial button handling
		/// <summary>
		/// Each tab handler sets the whole page state by itself: the sound, currPage, which of the
		/// four pages is visible, the three navigation buttons and the highlight. It is therefore
		/// correct whatever page was showing before, whether it is reached by a tab tap or through
		/// prev or next. Page 1 hides prev and play and shows next.
		/// </summary>
		private void HandleTutorial1BtnButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			currPage = 1;
			DisplayPage1(true);
			DisplayPage2(false);
			DisplayPage3(false);
			DisplayPage4(false);
			prevBtn.Visible = false;
			nextBtn.Visible = true;
			playBtn.Visible = false;
			// A new ImageAsset is created on every tap rather than reused from the tab's button
			// settings.
			selectedTab.Image = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-tab1-on.png");
			selectedTab.SetPosition(390,201);
		}
		
		private void HandleTutorial2BtnButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			currPage = 2;
			DisplayPage2(true);
			DisplayPage1(false);
			DisplayPage3(false);
			DisplayPage4(false);
			//NOTE: Enable Prev and Next Buttons!
			prevBtn.Visible = true;
			nextBtn.Visible = true;
			playBtn.Visible = false;
			selectedTab.Image = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-tab2-on.png");
			selectedTab.SetPosition(450,201);
		}
		
		private void HandleTutorial3BtnButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			currPage = 3;
			DisplayPage3(true);
			DisplayPage1(false);
			DisplayPage2(false);
			DisplayPage4(false);
			//NOTE: Enable Prev and Next Buttons!
			prevBtn.Visible = true;
			nextBtn.Visible = true;
			playBtn.Visible = false;
			selectedTab.Image = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-tab3-on.png");
			selectedTab.SetPosition(510,201);
		}
		
		/// <summary>
		/// On the last page next is hidden and play takes its place at the same position, so the
		/// only ways forward from here are play or the menu.
		/// </summary>
		private void HandleTutorial4BtnButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			currPage = 4;
			DisplayPage4(true);
			DisplayPage1(false);
			DisplayPage2(false);
			DisplayPage3(false);
			//NOTE: Enable Prev Buttons, disable Next 
			prevBtn.Visible = true;
			nextBtn.Visible = false;
			playBtn.Visible = true;
			selectedTab.Image = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-tab4-on.png");
			selectedTab.SetPosition(570,201);
		}
		#endregion
		
		
		#region Modified Code
		
		/// <summary>
		/// The parameterless overload always selects the horizontal layout.
		/// </summary>
		private void InitializeWidget()
		{
			this.InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		#region Page init
		/// <summary>
		/// Page 1 is the only page with a separate header image, and its text is left-aligned to
		/// the right of the screenshot, whereas the other pages centre their text.
		/// </summary>
		private void InitPage1()
		{
			//ingame-screenshot
			tutorial1Image = new ImageBox();
			tutorial1Image.Name = "tutorial1Image";
			tutorial1Image.Image = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-ingame.png");
			tutorial1Image.PivotType = PivotType.MiddleCenter;
			tutorial1Image.SetPosition(220,385);
			tutorial1Image.SetSize(279,310);
			tutorial1Image.Anchors = Anchors.None;
			tutorial1Image.Visible = false;
			
			//welcome to underline header
			tutorial1Header = new ImageBox();
			tutorial1Header.Name = "tutorial1Header";
			tutorial1Header.Image = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-welcometounderline.png");
			tutorial1Header.PivotType = PivotType.MiddleCenter;
			tutorial1Header.SetPosition(565,295);
			tutorial1Header.SetSize(368,35);
			tutorial1Header.Anchors = Anchors.None;
			tutorial1Header.Visible = false;
			
			//tutorial text
			tutorial1Text = new Label();
			tutorial1Text.Name = "tutorial1Text";
			// Each colour channel is 175/255, about 0.686, which gives an opaque mid grey; pages 2
			// to 4 use the same colour and the same 26-point font.
			tutorial1Text.TextColor = new UIColor(175.0f/255.0f,175.0f/255.0f,175.0f/255.0f,1.0f);
			tutorial1Text.Font = new UIFont("/Application/assets/OpenSans-Regular.ttf", 26, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			tutorial1Text.LineBreak = LineBreak.Word;
			tutorial1Text.HorizontalAlignment = HorizontalAlignment.Left;
			// The two newlines leave a blank line between the paragraphs inside the word-wrapped
			// 400x200 label.
			tutorial1Text.Text = "Create words and clear the tiles off the grid while the letters drop, don't let the grid fill up or delay too long or the game will end!\n\nYou are rewarded for speed and skill with special multipliers and bonuses.";
			tutorial1Text.PivotType = PivotType.MiddleCenter;
			tutorial1Text.SetPosition(585,405);
			tutorial1Text.SetSize(400,200);
			tutorial1Text.Anchors = Anchors.None;
			tutorial1Text.Visible = false;
			
			this.RootWidget.AddChildLast(tutorial1Image);
			this.RootWidget.AddChildLast(tutorial1Header);
			this.RootWidget.AddChildLast(tutorial1Text);
		}
		
		private void InitPage2()
		{
			//bonus image
			tutorial2Image = new ImageBox();
			tutorial2Image.Name = "tutorial2Image";
			tutorial2Image.Image = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-bonus.png");
			tutorial2Image.PivotType = PivotType.MiddleCenter;
			// Pages 2 to 4 centre their image and text at x 480, half of the 960 design width,
			// with the text at y 290 above the image.
			tutorial2Image.SetPosition(480,440);
			tutorial2Image.SetSize(862,172);
			tutorial2Image.Anchors = Anchors.None;
			tutorial2Image.Visible = false;
			
			//tutorial text
			tutorial2Text = new Label();
			tutorial2Text.Name = "tutorial2Text";
			tutorial2Text.TextColor = new UIColor(175.0f/255.0f,175.0f/255.0f,175.0f/255.0f,1.0f);
			tutorial2Text.Font = new UIFont("/Application/assets/OpenSans-Regular.ttf", 26, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			tutorial2Text.LineBreak = LineBreak.Word;
			tutorial2Text.HorizontalAlignment = HorizontalAlignment.Center;
			tutorial2Text.Text = "Use your smarts and you will be rewarded. Words from 4 or more letters create bronze, silver and gold bonus tiles which explode when used. They can even be 'chained' with other bonus tiles to create explosions!";
			tutorial2Text.PivotType = PivotType.MiddleCenter;
			tutorial2Text.SetPosition(480,290);
			tutorial2Text.SetSize(620,200);
			tutorial2Text.Anchors = Anchors.None;
			tutorial2Text.Visible = false;
			
			this.RootWidget.AddChildLast(tutorial2Image);
			this.RootWidget.AddChildLast(tutorial2Text);
		}
		
		private void InitPage3()
		{
			//multiplier image
			tutorial3Image = new ImageBox();
			tutorial3Image.Name = "tutorial3Image";
			tutorial3Image.Image = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-multipliers.png");
			tutorial3Image.PivotType = PivotType.MiddleCenter;
			tutorial3Image.SetPosition(480,410);
			tutorial3Image.SetSize(728,92);
			tutorial3Image.Anchors = Anchors.None;
			tutorial3Image.Visible = false;
			
			//tutorial text
			tutorial3Text = new Label();
			tutorial3Text.Name = "tutorial3Text";
			tutorial3Text.TextColor = new UIColor(175.0f/255.0f,175.0f/255.0f,175.0f/255.0f,1.0f);
			tutorial3Text.Font = new UIFont("/Application/assets/OpenSans-Regular.ttf", 26, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			tutorial3Text.LineBreak = LineBreak.Word;
			tutorial3Text.HorizontalAlignment = HorizontalAlignment.Center;
			tutorial3Text.Text = "Your speed will be rewarded with multiplier tiles. These special tiles can be used as any letter. To use them simply create a word including the multiplier and Underline will check for valid words with a letter there.";
			tutorial3Text.PivotType = PivotType.MiddleCenter;
			tutorial3Text.SetPosition(480,290);
			tutorial3Text.SetSize(620,200);
			tutorial3Text.Anchors = Anchors.None;
			tutorial3Text.Visible = false;
			
			this.RootWidget.AddChildLast(tutorial3Image);
			this.RootWidget.AddChildLast(tutorial3Text);
		}
		
		private void InitPage4()
		{
			//weapons image
			tutorial4Image = new ImageBox();
			tutorial4Image.Name = "tutorial4Image";
			tutorial4Image.Image = new ImageAsset("/Application/assets/UI/Tutorial/tutorial-weapons.png");
			tutorial4Image.PivotType = PivotType.MiddleCenter;
			tutorial4Image.SetPosition(480,410);
			tutorial4Image.SetSize(706,106);
			tutorial4Image.Anchors = Anchors.None;
			tutorial4Image.Visible = false;
			
			//tutorial text
			tutorial4Text = new Label();
			tutorial4Text.Name = "tutorial3Text";
			tutorial4Text.TextColor = new UIColor(175.0f/255.0f,175.0f/255.0f,175.0f/255.0f,1.0f);
			tutorial4Text.Font = new UIFont("/Application/assets/OpenSans-Regular.ttf", 26, Sce.PlayStation.Core.Imaging.FontStyle.Regular);
			tutorial4Text.LineBreak = LineBreak.Word;
			tutorial4Text.HorizontalAlignment = HorizontalAlignment.Center;
			tutorial4Text.Text = "You can choose up to 3 weapons per game to help you. Each of these weapons requires coins which are earned through gameplay. They can also be purchased.";
			tutorial4Text.PivotType = PivotType.MiddleCenter;
			tutorial4Text.SetPosition(480,290);
			tutorial4Text.SetSize(620,200);
			tutorial4Text.Anchors = Anchors.None;
			tutorial4Text.Visible = false;
			
			this.RootWidget.AddChildLast(tutorial4Image);
			this.RootWidget.AddChildLast(tutorial4Text);
		}
		#endregion
		
		#region display pages
		/// <summary>
		/// The DisplayPage helpers only toggle visibility. They leave currPage, the navigation
		/// buttons and the highlight untouched, so a caller that uses one of them directly must set
		/// those itself.
		/// </summary>
		private void DisplayPage1(bool visible)
		{
			tutorial1Image.Visible = visible;
			tutorial1Header.Visible = visible;
			tutorial1Text.Visible = visible;
		}
		
		private void DisplayPage2(bool visible)
		{
			tutorial2Image.Visible = visible;
			tutorial2Text.Visible = visible;
		}
		
		private void DisplayPage3(bool visible)
		{
			tutorial3Image.Visible = visible;
			tutorial3Text.Visible = visible;
		}
		
		private void DisplayPage4(bool visible)
		{
			tutorial4Image.Visible = visible;
			tutorial4Text.Visible = visible;
		}
		#endregion
		
		
		/// <summary>
		/// Plays the click and then switches to a newly built GameSelectScene; nothing in this
		/// class keeps a reference to the Tutorial afterwards.
		/// </summary>
		private void HandlePlayBtnButtonAction (object sender, TouchEventArgs e)
		{
				sound.Play();
			
			GameSelectScene gss = new GameSelectScene();
			
			UISystem.SetScene(gss);
		}
		
		/// <summary>
		/// Same pattern as the play handler, but it builds a new MainMenu instead.
		/// </summary>
		private void HandleReturnToMenuBtnButtonAction (object sender, TouchEventArgs e)
		{
			sound.Play();
			MainMenu mm = new MainMenu();
			
			UISystem.SetScene(mm);
		}
		
		/// <summary>
		/// Sets the design size before updating the text; UpdateLanguage currently changes nothing.
		/// </summary>
		private void InitializeWidget(LayoutOrientation orientation)
		{
			SetWidgetLayout(orientation);
			UpdateLanguage();
		}
		
		/// <summary>
		/// Sets the layout and size of scene and the widgets.
		/// </summary>
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			// Vertical gives a 544x960 design area. Every other value, Horizontal included, falls
			// to the default of 960x544, the size that the fixed positions in this class are laid
			// out for.
			switch(orientation)
			{
			case LayoutOrientation.Vertical:
				DesignWidth = 544;
				DesignHeight = 960;
				break;
			default:
				DesignWidth = 960;
				DesignHeight = 544;
				break;
			}
			// The orientation is recorded after the size, so it always matches the last size that
			// was applied.
			_currentLayoutOrientation = orientation;
		}
		
		/// <summary>
		/// Used to refresh the text string on widgets to match the desired language.
		/// </summary>
		public void UpdateLanguage()
		{
		}

		private	void	onShowing( object sender, System.EventArgs e )
		{
			switch(_currentLayoutOrientation)
			{
				case LayoutOrientation.Vertical:
					break;
				case LayoutOrientation.Horizontal:
					break;
			}
		}
		
		private	void	onShown( object sender, System.EventArgs e )
		{
			switch(_currentLayoutOrientation)
			{
				case LayoutOrientation.Vertical:
					break;
				case LayoutOrientation.Horizontal:
					break;
			}
		}

		#endregion
		
	}
}
