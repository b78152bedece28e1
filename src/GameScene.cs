/*
 * Runs one round of a falling-letter word game on an 8-column board: letters drop into columns,
 * the player drags across touching tiles to spell words, accepted words are removed for points,
 * and a full column or an expired clock ends the round. Construction builds the board and layout,
 * then a delayed StartGame drops the opening letters and InitGameSettings, once they land,
 * schedules Tick (input, clocks, score counter), SpawnLetters and the spawn-rate check. A word
 * moves through StartNewWord, UpdateWord, EndWord and RemoveWord to UpdateLetterGrid, which
 * compacts the columns, resumes the paused drop countdown and calls Solve to refresh hints or
 * force a new wave. Every ending goes through RemoveBonusTilesGameEnd, which clears special tiles
 * one pass at a time before DisplayGameOverScreen. State is shared through public fields and the
 * static Instance.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Audio;
using Scene = Sce.PlayStation.HighLevel.GameEngine2D.Scene;
using Label = Sce.PlayStation.HighLevel.GameEngine2D.Label;
using Rectangle = Sce.PlayStation.Core.Rectangle;

namespace Underline
{
	/// <summary>
	/// The four modes (Classic, TimeAttack, Wordsearch, PassNPlay) are branches on chosenGameMode
	/// spread through most methods rather than separate types, so changing a mode's rules means
	/// visiting each of those branches.
	/// </summary>
	public class GameScene : Scene
	{
		/// <summary>
		/// Set in InitialiseLayout; many methods go through Instance instead of this, which holds
		/// only while a single GameScene exists.
		/// </summary>
		public static GameScene Instance;
	
		//UI Constants
		public int xBoardOffset = 55;
		public int yBoardOffset = 44;

		//Scoring and Time Variables
		public float delayTime = 0.0f;
		/// <summary>
		/// Seconds of unfrozen play; shown as the Classic clock and used for the words-per-minute
		/// achievements.
		/// </summary>
		public float timePlayed;
		public float timeLeft;
		/// <summary>
		/// Count of quick consecutive qualifying words, 1 to 8; above 1 it turns the next word's
		/// first tile into a multiplier.
		/// </summary>
		public int currentWordStreak = 0;
		/// <summary>
		/// Seconds since the last accepted word; Classic ends the round at 30 and shows the warning
		/// from 22, and auto hints appear after 10.
		/// </summary>
		public float timeSinceLastWord = 0.0f;
		public int totalCoinsAwarded = 0;

		//Controlling Letter Spawning Speed
		public int numWordsLastCheck = 0;
		/// <summary>
		/// Seconds between regular drops; starts at 5 and is lowered, never below 1, by
		/// UpdateLetterSpawnTimer.
		/// </summary>
		public float spawnInterval;

		//Scoring Variables
		public int currScore = 0;
		public int targetScore = 0;

		//UI
		public float timeBeforeNextLetterDrop;
		public float dropTimeLeftBeforeWordRemoved = 0.0f;
		/// <summary>
		/// True while any tile sits in row 7, the top playable row; set by UpdateLetterGrid and
		/// SpawnLetter.
		/// </summary>
		public bool displayWarningForHighColumn = false;

		public float avgWordsPerMin = 0.0f;
		public float lastSpawnAdjustment = 0.0f;

		//GameState (used to prevent both Intro / GameOver animations from firing, and also for restarting the game)
		public GameState prevGameState;
		public GameState gameState;

		//Sprite Lists
		public SpriteList board;
		public SpriteList bonusSparkles;
		public SpriteList multiplierSparkles;
		public Dictionary<string, Vector2i> bonusAnim;
		public Dictionary<string, Vector2i> multiplierAnim;
		
		//Getting word from user
		public bool currentWordIsValid;
		/// <summary>
		/// Board coordinates of the traced tiles in touch order; each one's sprite frame is
		/// advanced by one while selected and stepped back if the word is rejected.
		/// </summary>
		public List<Vector2i> currentWord;
		public bool drawWord;
		/// <summary>
		/// Last tile added to the word; (-1, -1) before any.
		/// </summary>
		public Vector2i lastTilePos;
		/// <summary>
		/// Letters of currentWord joined by CreateWord; CheckWordIsValid can overwrite it with the
		/// dictionary word a '?' wildcard matched.
		/// </summary>
		public string newWord;
		/// <summary>
		/// Set in EndWord from a '?' in newWord; a word with a multiplier earns no reward tile and
		/// no streak.
		/// </summary>
		public bool wordContainedMultiplier = false;
		public bool wasAutoHintUsed = false;
		public int lastWordLength = 0;

		//Auto hints
		public bool autoHintDisplayed = false;
		/// <summary>
		/// Tile path of the hint on screen; empty when none is shown.
		/// </summary>
		public List<Vector2i> autoHintWord;

		//Gameplay Modes
		public bool autoHintsEnabled;
		public bool wordRepeatsAllowed;
		public bool lifelineUsed = false;
		public bool wordSearchInProgress = false;
		public GameMode chosenGameMode;

		//Stats
		public List<WordNode> wordsFoundInGame;
		public List<string> wordsPlayedThisGame;
		public List<string> wordsPlayedThisGameP1;
		public List<string> wordsPlayedThisGameP2;
		public int goldsEarnt = 0;
		/// <summary>
		/// Bronze, silver and gold flags; all three true together earns the chain achievement.
		/// </summary>
		public bool[] bonusesChained;

		//GameScene Sprites and Labels
		public SpriteList feedbackList;
		public SpriteTile background;
		public SpriteTile foreground;
		public SpriteTile warning;
		public SpriteTile topFix;

		//Pop-ups
		public SpriteTile nextWavePopup;
		public SpriteTile gameOverPopup;
		public SpriteTile timesUpPopup;

		//Timer Variables
		private Font labelFont = null;
		private FontMap labelFontMap;
		private Label score; //stores score (number)
		private Label bestScore; //stores high score achieved for selected others mode (word count or score)
		private Label submittedWord; //stores submitted word label
		private Label timer; //timer for description and value (can change depending on selected game mode)
		public Rectangle timerRect;
		public SpriteUV timerBar;
		public SpriteTile timerBarBG;

		//Anything Goes 
		private LetterNode[,] gameBoard;
		public SpriteList tiles;
		public SpriteList tilesUsed;
		/// <summary>
		/// Weighted pool of letters; bag is the draw pile, refilled from letters when it runs out.
		/// </summary>
		public List<string> letters;
		public List<string> bag;

		//Particle Effects
		public ParticleEffectsManager particleEffectsManager;

		//Touch
		public bool WasTouch = false;
		/// <summary>
		/// Touch state this frame and last frame; together they tell press, drag and release apart
		/// in UpdateInput.
		/// </summary>
		public bool IsTouch = false;
		public bool wordStarted = false;
		public Vector2 TouchStart;
		public Vector2 lastTouchPos;

		//Pass n Play Scores
		public int player1Score = 0;
		public int player2Score = 0;
		public int player1TargetScore = 0;
		public int player2TargetScore = 0;
		public float player1TimeLeft = 0.0f;
		public float player2TimeLeft = 0.0f;
		/// <summary>
		/// StartTurn states show the hand-over screen, Turn states run that player's clock and
		/// accept input, Won states are set when a column fills or a clock runs out.
		/// </summary>
		public enum PassNPlayState {
			passNPlayInit, player1StartTurn, player1Turn, player1Won, player2StartTurn, player2Turn, player2Won
		};
		public PassNPlayState passNPlayState = PassNPlayState.passNPlayInit;
		/// <summary>
		/// When true, UpdateTimer stops both player clocks and UpdateInput ignores touches; set at
		/// setup and after each word, cleared when a Turn state begins.
		/// </summary>
		public bool passNPlayPauseStopTimer = false;

		//Sound
		public SoundManager soundManager;
		private Bgm bgm = null;
		public BgmPlayer bgmPlayer = null;
	
		/// <summary>
		/// All setup goes through InitialiseGame, which ends in InitialiseLayout and the delayed
		/// StartGame.
		/// </summary>
		public GameScene() : base()
		{
			InitialiseGame();
		}
	
		/// <summary>
		/// Tears down what this scene created or cached globally so the next game starts empty; the
		/// sprite lists are emptied before the shared texture caches are disposed and cleared.
		/// </summary>
		public override void OnExit()
		{
			tiles.RemoveAllChildren(destroyRenderables:true);
			tilesUsed.RemoveAllChildren(destroyRenderables:true);
			bonusSparkles.RemoveAllChildren(destroyRenderables:true);
			multiplierSparkles.RemoveAllChildren(destroyRenderables:true);
			feedbackList.RemoveAllChildren(destroyRenderables:true);
					
			// Each key in TextureInfoCache is also looked up in TextureCache, so the two caches
			// must hold the same keys.
			foreach(KeyValuePair<string, TextureInfo> kvp in Utilities.TextureInfoCache)
			{
				Utilities.TextureInfoCache[kvp.Key].Dispose();
				
				Utilities.TextureCache[kvp.Key].Dispose();
			}

			Utilities.TextureInfoCache.Clear();
			Utilities.TextureCache.Clear();
		
			// Globals.trieList and wordList are emptied here, so a later game relies on them being
			// loaded again.
			Globals.trieList.ClearList();
			Globals.wordList.Clear();
			wordsFoundInGame.Clear();
			wordsPlayedThisGame.Clear();
			wordsPlayedThisGameP1.Clear();
			wordsPlayedThisGameP2.Clear();
			bag.Clear();
			currentWord.Clear();
			autoHintWord.Clear();
			bonusAnim.Clear();
			multiplierAnim.Clear();

			soundManager.OnExit();
			bgmPlayer.Dispose();
			bgm.Dispose();

			labelFont.Dispose();
			labelFontMap.Dispose();
		
			// Removes the remaining children before the base OnExit runs.
			RemoveAllChildren(destroyRenderables:true);

			base.OnExit();
		}

		/// <summary>
		/// Loads a sparkle sheet as a 7-by-10 tiled sprite list and maps each frame name in the XML
		/// atlas to its tile column and row.
		/// </summary>
		public void InitialiseBonusAnim(string imageFilename, string imageDetailsFilename)
		{
			bonusSparkles = Utilities.TiledSpriteListFromFile(imageFilename, 7, 10);		
			Instance.AddChild(bonusSparkles, 10);

			// Each sprite element supplies name n and pixel rectangle x, y, w, h; a missing
			// attribute throws in the int cast or the Value read.
			var sprites = from sprite in Utilities.XmlFromFile(imageDetailsFilename).Root.Elements("sprite")
					select new { Name = sprite.Attribute("n").Value,
						X1 = (int)sprite.Attribute("x"),
						Y1 = (int)sprite.Attribute("y"),
						Height = (int)sprite.Attribute("h"),
						Width = (int)sprite.Attribute("w")};

			bonusAnim = new Dictionary<string, Vector2i>();

			foreach(var sprite in sprites)
			{
				// Pixel offset divided by frame size gives the cell; rows are counted from the
				// bottom of the sheet, hence 9 minus the pixel row. A frame at x 140, y 0 with w
				// and h of 70 maps to (2, 9). A repeated name throws in Add.
				bonusAnim.Add(sprite.Name, new Vector2i(sprite.X1/sprite.Width, 9 - (sprite.Y1/sprite.Height)));
			}
		}
	
		public void InitialiseMultiplierAnim(string imageFilename, string imageDetailsFilename)
		{
			// Same as the bonus sheet but with 15 rows, so rows flip against 14.
			multiplierSparkles = Utilities.TiledSpriteListFromFile(imageFilename, 7, 15);		
			Instance.AddChild(multiplierSparkles, 10);

			var sprites = from sprite in Utilities.XmlFromFile(imageDetailsFilename).Root.Elements("sprite")
					select new { Name = sprite.Attribute("n").Value,
						X1 = (int)sprite.Attribute("x"),
						Y1 = (int)sprite.Attribute("y"),
						Height = (int)sprite.Attribute("h"),
						Width = (int)sprite.Attribute("w")};

			multiplierAnim = new Dictionary<string, Vector2i>();

			foreach(var sprite in sprites)
			{
				multiplierAnim.Add(sprite.Name, new Vector2i(sprite.X1/sprite.Width, 14 - (sprite.Y1/sprite.Height)));
			}
		}

		public void InitialiseAnimations()
		{
			InitialiseBonusAnim("TileAnims/BonusSparkle.png", "TileAnims/BonusSparkle.xml");
			InitialiseMultiplierAnim("TileAnims/MultiplierSparkle.png", "TileAnims/MultiplierSparkle.xml");
		}
	
		/// <summary>
		/// Builds every sprite, label, sound and the empty board, then queues StartGame; the mode
		/// branch at the end sets the starting clock and the best-score label.
		/// </summary>
		public void InitialiseLayout()
		{
			// Instance must be set first, because InitialiseAnimations further down adds its
			// sprite lists through Instance.
			Instance = this;

			gameState = GameState.Intro;
			chosenGameMode = Globals.currentGameMode;
		
			background = Utilities.TiledSpriteFromFile("bg-ingame.png", 1, 1);
			background.Position = new Vector2(480, 272);
			background.CenterSprite();
			AddChild(background);
		
			foreground = Utilities.SpriteFromFile("foreground.png");
			foreground.Position = new Vector2(282, 272); 
			AddChild(foreground, 10);
		
			topFix = Utilities.SpriteFromFile("top-fix.png");
			topFix.Position = new Vector2(272, 538); 
			AddChild(topFix, 10);
		
			warning = Utilities.SpriteFromFile("warning.png");
			warning.Position = new Vector2(282, 273); 
			AddChild(warning, 11);		
		
			nextWavePopup = Utilities.SpriteFromFile("NextWaveFeedback.png");
			nextWavePopup.Position = new Vector2(283, 200); 
			AddChild(nextWavePopup, 100);		
			nextWavePopup.Visible = false;
			
			gameOverPopup = Utilities.SpriteFromFile("bubbletext-gameover.png");
			gameOverPopup.Position = new Vector2(283, 200); 
			AddChild(gameOverPopup, 100);		
			gameOverPopup.Visible = false;
		
			timesUpPopup = Utilities.SpriteFromFile("bubbletext-timeup.png");
			timesUpPopup.Position = new Vector2(283, 200); 
			AddChild(timesUpPopup, 100);		
			timesUpPopup.Visible = false;
	
			// The warning overlay pulses forever with a linear one-second fade in and out;
			// UpdateTimer only toggles Visible.
			Sequence seq = new Sequence();

			TintTo fadeIn = new TintTo(new Vector4(1.0f, 1.0f, 1.0f, 1.0f), 1.0f);
			TintTo fadeOut = new TintTo(new Vector4(1.0f, 1.0f, 1.0f, 0.0f), 1.0f);

			fadeIn.Tween = (float f) => f;
			fadeOut.Tween = (float f) => f;

			seq.Add(fadeIn);
			seq.Add(fadeOut);

			RepeatForever repeat = new RepeatForever();
			repeat.InnerAction = seq;

			warning.RunAction(repeat);
			warning.Visible = false;

			//Tiles
			tiles = Utilities.TiledSpriteListFromFile("Tiles.png", 30, 6);
			AddChild (tiles, 5);
			tilesUsed = Utilities.TiledSpriteListFromFile("Tiles.png", 30, 6);
			AddChild (tilesUsed, 50);

			//Feedback
			feedbackList = Utilities.TiledSpriteListFromFile("Feedback.png", 5, 7);
			AddChild (feedbackList, 60);
		
			// The pivot at the bottom-right corner keeps the bar's bottom edge fixed when
			// UpdateTimer scales Y, and scaling UV.S by the same fraction crops the texture
			// instead of squashing it.
			timerBar = Utilities.SpriteUVFromFile("power-bar.png");
			timerBar.UV.S = new Vector2(1, 1);
			timerBar.Pivot = new Vector2(1, 0);
			timerBar.Position = new Vector2(554, 272 - timerBar.CalcSizeInPixels().Y / 2);
			AddChild(timerBar);
		
			InitialiseAnimations();

			labelFont = new Font("/Application/assets/OpenSans-Regular.ttf", 48, FontStyle.Regular);
			labelFontMap = new FontMap(labelFont, 512);
		
			score = new Label();
			score.Text = "0";
			score.FontMap = labelFontMap;
			score.Position = new Vector2(725, 460);
			score.Color = Colors.White;	
			score.HeightScale = 1;
			score.Pivot = new Vector2(0, 0.5f);
			AddChild(score);

			bestScore = new Label();
			bestScore.Text = "0";
			bestScore.FontMap = labelFontMap;
			bestScore.Position = new Vector2(725, 380);
			bestScore.Color = Colors.White;	
			bestScore.HeightScale = 1;
			bestScore.Pivot = new Vector2(0, 0.5f);
			AddChild(bestScore);

			timer = new Label();
			timer.Text = "";
			timer.FontMap = labelFontMap;
			timer.Position = new Vector2(725, 300);
			timer.Color = Colors.White;	
			timer.HeightScale = 1;
			timer.Pivot = new Vector2(0, 0.5f);
			AddChild(timer);
	
			submittedWord = new Label();
			submittedWord.Text = "";
			submittedWord.FontMap = labelFontMap;
			submittedWord.Position = new Vector2(720, 360);
			submittedWord.Color = Colors.White;	
			submittedWord.HeightScale = 1;
			submittedWord.Pivot = new Vector2(0, 0.5f);
			AddChild(submittedWord);
		
			//Create Board
			int xOffset = 0;
			int yOffset = 0;
		
			// Cell (x, y) is centred at (55 + 65x, 44 + 65y), so (3, 2) sits at (250, 174). The
			// ninth row is created too, which lets the scan in SpawnLetter stop at index 8 on a
			// column whose eight rows are full.
			gameBoard = new LetterNode[8, 9];
		
			for (int y = 0; y < 9; y ++)
			{
				for(int x = 0; x < 8; x++)
				{
					gameBoard[x, y] = new LetterNode();
					gameBoard[x, y].position = new Vector2(xBoardOffset + xOffset, yBoardOffset + yOffset);
					gameBoard[x, y].tileUsed = false;
					gameBoard[x, y].letterNodeType = LetterNodeType.kDefaultTile;
				
					xOffset += 65;
				}
				xOffset = 0;
				yOffset += 65;
			}
		
			currentWord = new List<Vector2i>();
			newWord = "";
			// GetNearestLetter checks adjacency to this only once the word has a tile, so the (-1,
			// -1) start is never compared.
			lastTilePos = new Vector2i(-1, -1);

			particleEffectsManager = new ParticleEffectsManager();
			AddChild(particleEffectsManager, 10);
		
			//GameStart
			soundManager = new SoundManager();
			soundManager.AddSound("bonus-used.wav");
			soundManager.AddSound("button-click.wav");
			soundManager.AddSound("invalid-word.wav");
			soundManager.AddSound("lifeline-explosion.wav");
			soundManager.AddSound("valid-word.wav");
			soundManager.AddSound("letterDrop.wav");
			
			// Music loops until OnExit disposes the player; volume comes from saved settings.
			bgm = new Bgm("/Application/assets/Sounds/UnderlineInGame.mp3");
			bgmPlayer = bgm.CreatePlayer();
			bgmPlayer.Volume = Globals.gameSettings.MusicVolume;
			bgmPlayer.Loop = true;
			bgmPlayer.Play();
		
			// StartGame runs as a delayed action 0.25 s later, after this method and the
			// constructor have returned.
			Sequence seq2 = new Sequence();
			seq2.Add(new DelayTime(0.25f));
			seq2.Add(new CallFunc(StartGame));
			RunAction(seq2);
			
			// Classic counts time played up from 0; TimeAttack and Wordsearch count down from 30
			// and 120 s; PassNPlay gives each player 15 s with both clocks stopped until a turn
			// starts.
			if(chosenGameMode == GameMode.Classic) //Hi-score for Classic
			{
				timePlayed = 0.0f;
				bestScore.Text = Globals.gameSettings.HighscoresClassic[0].ToString();
			
				TimeSpan t = TimeSpan.FromSeconds(timePlayed);
				// Minutes, seconds and hundredths: 75.34 s is shown as 01:15:34.
				timer.Text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)t.TotalMinutes, t.Seconds, t.Milliseconds / 10);
			}
			else if(chosenGameMode == GameMode.TimeAttack || chosenGameMode == GameMode.Wordsearch || chosenGameMode == GameMode.PassNPlay) 
			{
				
				if(chosenGameMode == GameMode.TimeAttack)
				{
					timeLeft = 30.0f;
					bestScore.Text = Globals.gameSettings.HighscoresTimeAttack[0].ToString();
				}
				else if(chosenGameMode == GameMode.PassNPlay)
				{
					player1TimeLeft = 15.0f;
					player2TimeLeft = 15.0f;
					passNPlayPauseStopTimer = true;
				}
				else
				{
					bestScore.Text = Globals.gameSettings.HighscoresWordsearch[0].ToString();
					timeLeft = 120.0f;
				}
	
				if(chosenGameMode != GameMode.PassNPlay)
				{
					TimeSpan t = TimeSpan.FromSeconds(timeLeft);
					timer.Text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)t.TotalMinutes, t.Seconds, t.Milliseconds / 10);
				}
			}
			
			RegisterDisposeOnExitRecursive();
				
		}
		
		/// <summary>
		/// Runs once the intro drops have landed (StartGame delays it by the total stagger plus one
		/// second) and switches the round to InGame, which is what lets UpdateInput and EndWord
		/// accept words.
		/// </summary>
		public void InitGameSettings()
		{
			timePlayed = 0.0f;
			Instance.currentWordStreak = 0;
			Instance.timeSinceLastWord = 0.0f;
			Instance.avgWordsPerMin = 0.0f;
			Instance.lastSpawnAdjustment = 0.0f;
			Instance.goldsEarnt = 0;
			Instance.bonusesChained = new[] {false, false, false};
			Instance.totalCoinsAwarded = 0;
			Instance.numWordsLastCheck = 0;
			Instance.wasAutoHintUsed = false;
			Instance.wordContainedMultiplier = false;

			delayTime = 0.0f;
		
			if(chosenGameMode == GameMode.Classic || chosenGameMode == GameMode.TimeAttack || chosenGameMode == GameMode.PassNPlay)
			{
				spawnInterval = 5.0f;
				timeBeforeNextLetterDrop = spawnInterval;
				// SpawnLetters reschedules itself on every drop, so later changes to spawnInterval
				// take effect at the next drop.
				Instance.ScheduleInterval(Instance.SpawnLetters, spawnInterval);
			}
						
			targetScore = currScore = 0;
		
			//Set GameState
			gameState = GameState.InGame;
			InGameUI.Instance.EnableWeapons(chosenGameMode != GameMode.Wordsearch && chosenGameMode != GameMode.PassNPlay);
		
			//Schedule Tick
			Instance.ScheduleInterval(Instance.Tick, 0);
		
			if(chosenGameMode == GameMode.Classic || chosenGameMode == GameMode.TimeAttack || chosenGameMode == GameMode.PassNPlay)
			{
				// Every 30 s the drop rate is re-evaluated against recent words.
				Instance.ScheduleInterval(Instance.UpdateLetterSpawnTimer, 30.0f);
			}
			
			if(chosenGameMode == GameMode.PassNPlay)
			{
				player1Score = 0;
				player2Score = 0;
				player1TargetScore = 0;
				player2TargetScore = 0;

				UpdatePassNPlayState(PassNPlayState.player1StartTurn);
			}
		}
		
		public void StartGame()
		{
			Instance.delayTime = 0;
			
			if(chosenGameMode == GameMode.PassNPlay)
			{
				passNPlayState = PassNPlayState.passNPlayInit;
			}
			
			// Head Start cell: column 0 to 7, row 0 to 3, inside the five rows spawned below.
			int x = Globals.random.Next(8);
			int y = Globals.random.Next(4);
		
			bool headStartSpawn = false;
			
			// A Head Start bonus is spent here: each of the first three slots holding it is set to
			// kNone, and one '?' multiplier tile is placed at the random cell.
			if(Globals.gameSettings.BonusTypes.Contains(BonusType.kHeadStart))
			{
				headStartSpawn = true;
				
				for(int i = 0; i < 3; i++)
				{
					if(Globals.gameSettings.BonusTypes[i] == BonusType.kHeadStart)
					{
						Globals.gameSettings.BonusTypes[i] = BonusType.kNone;
					}
				}
			}

			// Forty letters, five per column, each 0.05 s after the previous, so delayTime ends at
			// 2.0 and InitGameSettings runs 3 s later.
			if(chosenGameMode == GameMode.Classic || chosenGameMode == GameMode.TimeAttack || chosenGameMode == GameMode.PassNPlay)
			{
				for(int i = 0; i < 8; i++) 
				{
					for(int j = 0; j < 5; j++)
					{
						if(headStartSpawn && j == y && i == x)
						{
							SpawnLetter(i, true, true, false);

						}
						else
						{
							SpawnLetter(i, false, true, false);
						}

						Instance.delayTime += 0.05f;
					}
				}
			}
			else if(chosenGameMode == GameMode.Wordsearch)
			{
				for(int i = 0; i < 8; i++)
				{
					for(int j = 0; j < 8; j++)
					{
						SpawnLetter(i, false, true, false);
					}
				}

				// Wordsearch tiles scale in at their cells without a stagger, so a fixed 0.5 s
				// sets the settings delay instead.
				delayTime = 0.5f;
			}
				
			Sequence sq = new Sequence();
			sq.Add(new DelayTime(delayTime + 1.0f)); 		
			sq.Add(new CallFunc(InitGameSettings));
			RunAction(sq);
			
			if(chosenGameMode != GameMode.Wordsearch && chosenGameMode != GameMode.PassNPlay)
			{
				InGameUI.Instance.InitialiseButtons();
			}
			
			if (chosenGameMode == GameMode.PassNPlay)
			{
				autoHintsEnabled = false;
			}
			else
			{
				autoHintsEnabled = Globals.gameSettings.AutoHintEnabled;
			}

			if (chosenGameMode == GameMode.PassNPlay)
			{
				wordRepeatsAllowed = false;
			}
			else
			{
				wordRepeatsAllowed = Globals.gameSettings.WordRepeatsAllowed;
			}

			// Solve builds the hint list for the opening board and spawns a new wave if it finds
			// no word.
			RunAction(new CallFunc(Solve));
		}
		
		/// <summary>
		/// Sets the camera to a 960 by 544 design area centred at (480, 272), builds the letter
		/// pool, shuffles it into the bag and builds the layout.
		/// </summary>
		public void InitialiseGame()
		{
			var designResolutionSize = new Vector2(960, 544);
			(Camera as Camera2D).SetViewFromHeightAndCenter(designResolutionSize.Y, designResolutionSize / 2);
		
			// Repeats set how often each letter is drawn; 'Qu' is one tile carrying two
			// characters.
			letters = new List<string>()
			{
				"A", //letters
				"A",
				"A",
				"A",
				"A",
				"A",
				"A",
				"A",
				"A",
				"B",
				"B",
				"C",
				"C",
				"D",
				"D", 
				"D", 
				"D",
				"E", 
				"E", 
				"E", 
				"E", 
				"E",
				"E",
				"E",
				"E",
				"E",
				"E",
				"E",
				"E",
				"F",
				"F",
				"G",
				"G",
				"G",
				"H",
				"H",
				"I",
				"I",
				"I",
				"I",
				"I", 
				"I", 
				"I", 
				"I", 
				"I",
                "J", 
				"K",
                "L", 
				"L", 
				"L", 
				"L",
                "M", 
				"M",
				"N", 
				"N", 
				"N", 
				"N", 
				"N",
                "N",
				"O", 
				"O", 
				"O", 
				"O", 
				"O", 
				"O",
                "O",
                "O", 
                "P", 
				"P",
                "Qu",
				"R", 
				"R", 
				"R", 
				"R", 
				"R",
                "R",
				"S", 
				"S", 
				"S", 
				"S",
				"T", 
				"T", 
				"T", 
				"T", 
				"T",
                "T",
				"U", 
				"U",
				"U",
				"U",
				"V", 
				"V",
				"W",
                "W",
				"X", 
				"Y",
                "Y",
				"Z" 
			};
		
			// letters is replaced by the shuffled order, and SpawnLetter copies it back into bag
			// whenever the bag empties.
			bag = new List<string>(letters);
			ShuffleBag();
			letters.Clear();
			letters.AddRange(bag);

			wordsFoundInGame = new List<WordNode>();
			wordsPlayedThisGame = new List<string>();
			wordsPlayedThisGameP1 = new List<string>();
			wordsPlayedThisGameP2 = new List<string>();

			autoHintWord = new List<Vector2i>();
		
			InitialiseLayout();	
		}

		/// <summary>
		/// Won states only record the winner; nothing else is done for them here.
		/// </summary>
		public void UpdatePassNPlayState(PassNPlayState newState)
		{
			passNPlayState = newState;

			switch(newState)
			{
				case(PassNPlayState.player1StartTurn):
					DisplayNextPlayerPopup();
					break;
				case(PassNPlayState.player1Turn):
					passNPlayPauseStopTimer = false;
					InGameUI.Instance.p2pPlayer1.Visible = true; 
					InGameUI.Instance.p2pPlayer2.Visible = false; 
					break;
				case(PassNPlayState.player2StartTurn):
					DisplayNextPlayerPopup();
					break;
				case(PassNPlayState.player2Turn):
					passNPlayPauseStopTimer = false;
					InGameUI.Instance.p2pPlayer1.Visible = false; 
					InGameUI.Instance.p2pPlayer2.Visible = true; 
					break;
			}
		}
		
		/// <summary>
		/// Holds the round behind the hand-over screen: scheduler and actions stop, music pauses,
		/// and the prior state is kept in prevGameState.
		/// </summary>
		public void DisplayNextPlayerPopup()
		{
			Instance.PauseSchedulerAndActions();
			Instance.prevGameState = Instance.gameState;
			Instance.gameState = GameState.Paused;
			Instance.bgmPlayer.Pause();

			UISystem.SetScene(new PassNPlayNextTurnScene());

			//Unschedule timer
			while(Instance.GetActionByTag(9999) != null)
			{
				Instance.StopActionByTag(9999);
			}
		}

		/// <summary>
		/// Fisher-Yates shuffle: position i swaps with a random index from i to the end. With three
		/// letters, index 0 draws from 0 to 2, index 1 from 1 to 2, and index 2 only itself.
		/// </summary>
		public void ShuffleBag()
		{
			int size = bag.Count;
			
			for (int i = 0; i < size; i ++) 
			{
				int range = size - i;
				int randomIndex = Globals.random.Next(range) + i;
				Utilities.Swap(bag, i, randomIndex);
			}
		}
		
		public void SpawnLettersWithDelay()
		{
			Instance.ScheduleInterval(Instance.SpawnLetters, spawnInterval);
		}
		
		/// <summary>
		/// Drops one letter into a column chosen with weight equal to its empty cells in rows 0 to
		/// 7 plus one.
		/// </summary>
		public void SpawnLetters(float dt)
		{
			timeBeforeNextLetterDrop = spawnInterval; 
		
			List<int> possibleSpawnPositions = new List<int>();
	
			int x = 0;
			int y = 0;
			
			// A column with 6 empty cells gets 7 entries and a full column gets 1, so emptier
			// columns are likelier; a full column can still be picked, which sends SpawnLetter
			// into its game-over branch.
			for(x = 0; x < 8; x++)
			{
				for(y = 0; y < 8; y++) 
				{
					if(!gameBoard[x, y].tileUsed)
					{
						possibleSpawnPositions.Add(x);
					}
				}
			}
		
			for(x = 0; x < 8; x++)
			{
				possibleSpawnPositions.Add(x);
			}
			
			int spawnPosition = possibleSpawnPositions[Globals.random.Next(possibleSpawnPositions.Count)];
		
			// Rescheduling here picks up any new spawnInterval.
			Unschedule(SpawnLetters);
			ScheduleInterval(SpawnLetters, spawnInterval);
			
			SpawnLetter(spawnPosition, false, false, false);
		}
		
		/// <summary>
		/// Places a tile on top of the given column and animates it into place; on a full column it
		/// instead offers the lifeline or ends the round. gameIntro selects the staggered intro
		/// animation, spawnBonus makes a '?' multiplier tile, vowelBlast a random vowel.
		/// </summary>
		public void SpawnLetter(int column, bool spawnBonus, bool gameIntro, bool vowelBlast) 
		{
			// Refills the draw pile from the full pool once empty, so bag.Count is above 0 at the
			// random draw below.
			if(bag.Count == 0)
			{
				bag.AddRange(letters);
				ShuffleBag();
				letters.Clear();
				letters.AddRange(bag);
			}
		
			int numTilesUsed = 0;

			for(int y = 0; y < 8; y++)
			{
				if(gameBoard[column, y].tileUsed)
				{
					numTilesUsed++;
				}
			}
		
			// i ends at the lowest empty row; the ninth board row keeps this in range when rows 0
			// to 7 are all used.
			int i = 0;
			while(gameBoard[column, i].tileUsed)
			{
				i++;
			}

			if(numTilesUsed > 7 && chosenGameMode != GameMode.Wordsearch)
			{
				displayWarningForHighColumn = true;
			}

			// A full column ends the round. Classic and TimeAttack first offer the one-time
			// lifeline and pause; once lifelineUsed is set, the next full column falls through to
			// game over. PassNPlay gives the win to the other player. These returns come before
			// the bag draw, so no letter is used up.
			if(numTilesUsed >= 8) //Gameover
			{
				if(chosenGameMode == GameMode.Classic || chosenGameMode == GameMode.TimeAttack)
				{
					if(!lifelineUsed)
					{
						PauseSchedulerAndActions();
						if(autoHintsEnabled && autoHintDisplayed)
						{
							StopAutoHint();
						}
						
						Dialog dialog = new LifelinePopup();
						dialog.ShowEffect = new SlideInEffect(dialog, 0.4f, FourWayDirection.Down, SlideInEffectInterpolator.Elastic);
						dialog.HideEffect = new TiltDropEffect();
						dialog.Show();
					
						gameState = GameState.LifeLine;
						lifelineUsed = true;
					
						return;
					}
				}
				
				if(chosenGameMode == GameMode.PassNPlay)
				{
					if(passNPlayState == PassNPlayState.player1Turn)
					{
						UpdatePassNPlayState(PassNPlayState.player2Won);

					}
					else if(passNPlayState == PassNPlayState.player2Turn)
					{
						UpdatePassNPlayState(PassNPlayState.player1Won);
					}

					DisplayMiscFeedback(FeedbackType.kGameOver, 0, 0, new Vector2(0, 0));
					RemoveBonusTilesGameEnd();
					
					return;
				}
				
				DisplayMiscFeedback(FeedbackType.kGameOver, 0, 0, new Vector2(0, 0));
				RemoveBonusTilesGameEnd();
				
				return;
			}
		
			// The index is drawn for every tile, and the letter at it is removed at the end even
			// when a vowel or '?' tile is placed instead.
			int bagIndex = Globals.random.Next(bag.Count);
		
			if(vowelBlast)
			{
				string possibleLetters = "AIOUE";
				gameBoard[column, i].letter = possibleLetters[Globals.random.Next(possibleLetters.Length)].ToString();
				gameBoard[column, i].letterNodeType = LetterNodeType.kDefaultTile;
			}
			else 
			{
				// Next(3) + 2 yields 2, 3 or 4.
				int multiplier = Globals.random.Next(3) + 2; //(2, 3, 4)
				
				if(spawnBonus)
				{
					gameBoard[column, i].letter = "?";

					switch(multiplier)
					{
						case 2:
							gameBoard[column, i].letterNodeType = LetterNodeType.kMultiplier2x;
							break;
						case 3:
							gameBoard[column, i].letterNodeType = LetterNodeType.kMultiplier3x;
							break;
						case 4:
							gameBoard[column, i].letterNodeType = LetterNodeType.kMultiplier4x;
							break;
					}
				}
				else
				{
					gameBoard[column, i].letter = bag[bagIndex];
					gameBoard[column, i].letterNodeType = LetterNodeType.kDefaultTile;
				}
			}
		
			SpriteTile newTile = CreateNewLetterTile(gameBoard[column, i].letter, gameBoard[column, i].letterNodeType);
			newTile.CenterSprite();
		
			// New tiles start at y 600, above the 544-high view, at their column's x.
			newTile.Position = new Vector2(xBoardOffset + (column * 65), 600);
		
			float distance = Utilities.GetDistanceBetweenPoints(newTile.Position, gameBoard[column, i].position);
		
			// Falls at 325 px per second: a drop to row 0 at y 44 covers 556 px and takes about
			// 1.71 s.
			float duration = distance/325;

			DelayTime delay = new DelayTime();
			delay.Duration = Instance.delayTime;

			MoveTo move = new MoveTo(gameBoard[column, i].position, 1);
			MoveTo move2 = new MoveTo(gameBoard[column, i].position, duration);

			Sequence seq1 = new Sequence();

			// Intro drops wait the current stagger then fall in one second whatever the distance;
			// a multiplier tile gets its sparkle once landed.
			if(gameIntro && chosenGameMode != GameMode.Wordsearch)
			{
				seq1.Add(delay);
				seq1.Add(move);
			
				if(spawnBonus)
				{
					seq1.Add(new CallFunc(gameBoard[column,i].AddSparkleToTile));
				}
			}
			else if(gameIntro && chosenGameMode == GameMode.Wordsearch)
			{
				newTile.Position = gameBoard[column, i].position;
				newTile.Scale = new Vector2(0.2f, 0.2f);

				ScaleTo scaleTo = new ScaleTo(new Vector2(1.0f, 1.0f), 0.5f);

				seq1.Add(scaleTo);
			}
			else 
			{
				seq1.Add(move2);
			}
		
			// The cell is marked used and given its sprite at once, before the animation ends, so
			// the next call sees it as taken.
			gameBoard[column, i].tileUsed = true;
			gameBoard[column, i].letterTile = newTile;
			gameBoard[column, i].tileIndex = newTile.TileIndex2D;
			
			gameBoard[column, i].letterTile.RunAction(seq1);
		
			tiles.AddChild(gameBoard[column, i].letterTile);
		
			if(!gameIntro)
			{
				soundManager.PlaySound("letterDrop.wav");
			}
			//If the game has just started, time how long it takes for a letter to land on the tile and play the letterDrop.wav sound
			else if(gameIntro && chosenGameMode != GameMode.Wordsearch) 
			{
				Sequence seqGame = new Sequence();
				seqGame.Tag = 9999;
				seqGame.Add(new DelayTime(Instance.delayTime * 1.25f));
				seqGame.Add(new CallFunc(() => 
				{
					soundManager.PlaySound("letterDrop.wav");
				}));
				RunAction(seqGame);
			}

			bag.RemoveAt(bagIndex);
		}
		
		/// <summary>
		/// Picks the frame in the 30-by-6 Tiles.png sheet for a letter and tile type. Each letter
		/// spans two neighbouring frames, hence the step of 2; GetNearestLetter shows the second
		/// one while the tile is selected.
		/// </summary>
		public SpriteTile CreateNewLetterTile(string letter, LetterNodeType letterNodeType)
		{
			SpriteTile letterTile = Utilities.TiledSpriteFromFile("Tiles.png", 30, 6);
            
			Vector2i bronzeStartPos = new Vector2i(18, 3);
			Vector2i silverStartPos = new Vector2i(2, 4);
			Vector2i goldStartPos = new Vector2i(0, 5);
		
			switch(letterNodeType)
			{
			case LetterNodeType.kDefaultTile:
				// 'Qu' uses the Q frame.
				if (letter == "Qu" || letter == "QU") {
					letter = "Q";
				}
				string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
				int letterIndex = letters.IndexOf(letter);
				// Letters start at column 20 of row 2 and wrap to the row below every 30 columns:
				// A gives (20, 2), F (5 x 2 + 20 = 30) wraps to (0, 1), Z (70) to (10, 0).
				int offsetX = 20 + (letterIndex * 2); 
				int offsetY = 2;
                
                
				while(offsetX >= 30)
				{
					offsetX -= 30;
					offsetY--;
				}
				letterTile.TileIndex2D = new Vector2i(offsetX, offsetY);
				break;
			case LetterNodeType.kBronzeBonus:
				 // Bonus tiles exist for these 16 letters only; bronze starts at (18, 3), so
				 // bronze A is (18, 3) and I (index 6, 18 + 12 = 30) wraps to (0, 2).
				 letters = "ABCDEGILMNOPRSTU";
				letterIndex = letters.IndexOf(letter);
				offsetX = bronzeStartPos.X + (letterIndex*2);
				offsetY = bronzeStartPos.Y;
                
				while(offsetX >= 30)
				{
					offsetX -= 30;
					offsetY--;
				}
				letterTile.TileIndex2D = new Vector2i(offsetX, offsetY);
				break;
			case LetterNodeType.kSilverBonus:
				 letters = "ABCDEGILMNOPRSTU";
				letterIndex = letters.IndexOf(letter);
				offsetX = silverStartPos.X + (letterIndex*2);
				offsetY = silverStartPos.Y;
                
				while(offsetX >= 30)
				{
					offsetX -= 30;
					offsetY--;
				}
				letterTile.TileIndex2D = new Vector2i(offsetX, offsetY);
				break;
			case LetterNodeType.kGoldBonus:
				 letters = "ABCDEGILMNOPRSTU";
				letterIndex = letters.IndexOf(letter);
				offsetX = goldStartPos.X + (letterIndex*2);
				offsetY = goldStartPos.Y;
				
				while(offsetX >= 30)
				{
					offsetX -= 30;
					offsetY--;
				}
				letterTile.TileIndex2D = new Vector2i(offsetX, offsetY);
				break;
			// Multiplier frames are fixed in row 3, two columns apart, from 2x at column 4 to 8x
			// at column 16.
			case LetterNodeType.kMultiplier2x:
				letterTile.TileIndex2D = new Vector2i(4, 3);
				break;
			case LetterNodeType.kMultiplier3x:
				letterTile.TileIndex2D = new Vector2i(6, 3);
				break;
			case LetterNodeType.kMultiplier4x:
				letterTile.TileIndex2D = new Vector2i(8, 3);
				break;
			case LetterNodeType.kMultiplier5x:
				letterTile.TileIndex2D = new Vector2i(10, 3);
				break;
			case LetterNodeType.kMultiplier6x:
				letterTile.TileIndex2D = new Vector2i(12, 3);
				break;
			case LetterNodeType.kMultiplier7x:
				letterTile.TileIndex2D = new Vector2i(14, 3);
				break;
			case LetterNodeType.kMultiplier8x:
				letterTile.TileIndex2D = new Vector2i(16, 3);
				break;
			}
			
			return letterTile;
		}

		/// <summary>
		/// Scores a tile by case-insensitive substring search in four tiers of 10, 25, 50 and 100
		/// points. 'Qu' is found only in the last string, so it scores 100; '?' and anything else
		/// score 0.
		/// </summary>
		public int GetLetterScore(string currLetter)
		{
			string commonLetters = "AEIOULNRST";
			if(commonLetters.IndexOf(currLetter, System.StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return 10;
			}
			
			string lessCommonLetters = "DGBCMP";
			if(lessCommonLetters.IndexOf(currLetter, System.StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return 25;
			}

			string uncommonLetters = "FHKVWY";
			if(uncommonLetters.IndexOf(currLetter, System.StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return 50;
			}
			
			string rareLetters = "JQuXZ";
			if(rareLetters.IndexOf(currLetter, System.StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return 100;
			}
			
			return 0;
		}

		/// <summary>
		/// Advances the mode's clock, refreshes the warning, bar and label, and ends the round or
		/// offers the lifeline when time runs out. Tick calls it once per frame and stops once
		/// gameState is GameOver.
		/// </summary>
		public void UpdateTimer(float dt)
		{
			if(chosenGameMode != GameMode.PassNPlay)
			{
				// Frozen and AnythingGoes stop the clock, so a freeze and word entry in
				// AnythingGoes cost no time.
				if(gameState != GameState.Frozen && gameState != GameState.AnythingGoes)
				{
					timeSinceLastWord += dt;
					timeLeft -= dt;
				}
			}
			else if(!passNPlayPauseStopTimer)
			{
				
				if(passNPlayState == PassNPlayState.player1Turn)
				{
					player1TimeLeft -= dt;

				}
				else if(passNPlayState == PassNPlayState.player2Turn)
				{
					player2TimeLeft -= dt;
				}
			}

			if((timeLeft <= 8 || displayWarningForHighColumn) && chosenGameMode == GameMode.TimeAttack || 
				((timeSinceLastWord >= 22 || displayWarningForHighColumn) && chosenGameMode == GameMode.Classic) || 
				((timeLeft <= 8 || displayWarningForHighColumn) && chosenGameMode == GameMode.Wordsearch) || 
				(chosenGameMode == GameMode.PassNPlay && passNPlayState == PassNPlayState.player1Turn && player1TimeLeft <= 8 ||
					(passNPlayState == PassNPlayState.player2Turn && player2TimeLeft <= 8 || displayWarningForHighColumn)))
			{
				warning.Visible = true;
			}
			else
			{
				warning.Visible = false;
			}
			
			if(chosenGameMode != GameMode.PassNPlay)
			{
				if(gameState != GameState.Frozen && gameState != GameState.AnythingGoes)
				{
					// Classic shows time left before the 30 s idle limit, so 12 s since the last
					// word gives 0.6; TimeAttack divides by 30 and Wordsearch by 120.
					float timerBarFraction = 0.0f;

					if(chosenGameMode == GameMode.Classic)
					{
						timerBarFraction = (30.0f - timeSinceLastWord) / 30.0f;
					}
					else if(chosenGameMode == GameMode.TimeAttack)
					{
						timerBarFraction = timeLeft / 30.0f;
					}
					else if(chosenGameMode == GameMode.Wordsearch)
					{
						timerBarFraction = timeLeft / 120.0f;
					}

					if(timerBarFraction <= 0.0f)
					{
						timerBarFraction = 0.0f;
					}

					timerBar.Scale = new Vector2(1.0f, timerBarFraction);
					timerBar.UV.S = new Vector2(1.0f, timerBarFraction);
				}
			}
			else if(chosenGameMode == GameMode.PassNPlay)
			{

				// Player clocks are divided by 30, the cap applied when a word adds time, so the
				// 15 s starting clock fills half the bar.
				float timerBarFraction = 0.0f;

				if(passNPlayState == PassNPlayState.player1Turn)
				{
					timerBarFraction = player1TimeLeft / 30.0f;
				}
				else if(passNPlayState == PassNPlayState.player2Turn)
				{
					timerBarFraction = player2TimeLeft / 30.0f;
				}

				if(timerBarFraction <= 0.0f)
				{
					timerBarFraction = 0.0f;
				}

				timerBar.Scale = new Vector2(1.0f, timerBarFraction);
				timerBar.UV.S = new Vector2(1.0f, timerBarFraction);
			}

			// Out of time: Classic after 30 s without a word, the countdown modes at zero. Classic
			// and TimeAttack get the lifeline once; after that, and in Wordsearch and PassNPlay,
			// the round ends with the Time's Up popup.
			if(chosenGameMode == GameMode.Classic && timeSinceLastWord >= 30.0f || chosenGameMode == GameMode.TimeAttack && timeLeft <= 0.0f || chosenGameMode == GameMode.Wordsearch && timeLeft <= 0.0f
				|| chosenGameMode == GameMode.PassNPlay && player1TimeLeft <= 0.0f || chosenGameMode == GameMode.PassNPlay && player2TimeLeft <= 0.0f)
			{
				if(!lifelineUsed && chosenGameMode != GameMode.Wordsearch && chosenGameMode != GameMode.PassNPlay)
				{
					PauseSchedulerAndActions();
					if(autoHintsEnabled && autoHintDisplayed)
					{
						StopAutoHint();
					}
					Dialog dialog = new LifelinePopup();
					dialog.ShowEffect = new SlideInEffect(dialog, 0.4f, FourWayDirection.Down, SlideInEffectInterpolator.Elastic);
					dialog.HideEffect = new TiltDropEffect();
					dialog.Show();
				
					gameState = GameState.LifeLine;
					lifelineUsed = true;
				}
				else 
				{
					if(chosenGameMode == GameMode.PassNPlay)
					{
						if(passNPlayState == PassNPlayState.player1Turn)
						{
							UpdatePassNPlayState(PassNPlayState.player2Won);

						}
						else if(passNPlayState == PassNPlayState.player2Turn)
						{
							UpdatePassNPlayState(PassNPlayState.player1Won);
						}

						DisplayMiscFeedback(FeedbackType.kTimesUp, 0, 0, new Vector2(0, 0));
						RemoveBonusTilesGameEnd();
						return;
					}
					else
					{
						DisplayMiscFeedback(FeedbackType.kTimesUp, 0, 0, new Vector2(0, 0));
						RemoveBonusTilesGameEnd();
						return;
					}
				}
			}
			else if(timeSinceLastWord >= 10.0f && autoHintsEnabled && !autoHintDisplayed && !wordSearchInProgress && gameState != GameState.AnythingGoes && chosenGameMode != GameMode.PassNPlay)
			{
				GiveAutoHint();
			}
		
			// Decremented even while frozen; UpdateLetterGrid and EndFreeze set it again before
			// rescheduling drops.
			timeBeforeNextLetterDrop -= dt;
			
			if(gameState != GameState.Frozen && gameState != GameState.AnythingGoes)
			{
				timePlayed += dt;
			}
			
			// Classic shows elapsed time; the other modes show what remains.
			if(chosenGameMode == GameMode.Classic)
			{
				TimeSpan t = TimeSpan.FromSeconds(timePlayed);
				timer.Text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)t.TotalMinutes, t.Seconds, t.Milliseconds / 10);
			}
			else if(chosenGameMode == GameMode.TimeAttack || chosenGameMode == GameMode.Wordsearch)
			{
				TimeSpan t = TimeSpan.FromSeconds(timeLeft);
				timer.Text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)t.TotalMinutes, t.Seconds, t.Milliseconds / 10);
			}
			else if(chosenGameMode == GameMode.PassNPlay)
			{
				if(passNPlayState == PassNPlayState.player1Turn)
				{
					TimeSpan t = TimeSpan.FromSeconds(player1TimeLeft);
					timer.Text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)t.TotalMinutes, t.Seconds, t.Milliseconds / 10);
				}
				else if(passNPlayState == PassNPlayState.player2Turn)
				{
					TimeSpan t = TimeSpan.FromSeconds(player2TimeLeft);
					timer.Text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)t.TotalMinutes, t.Seconds, t.Milliseconds / 10);
				}
			}
		}

		/// <summary>
		/// Counts the shown score up 5 points per frame toward its target, so a 250-point gain
		/// takes 50 frames. It stops only on equality, so every amount added to a target must be a
		/// multiple of 5, as all amounts added in this class are.
		/// </summary>
		public void UpdateScore()
		{
			if(chosenGameMode != GameMode.PassNPlay)
			{
				if(currScore != targetScore) 
					{
						currScore += 5;
						score.Text = currScore.ToString();
					}
			}
			else
			{
				if(passNPlayState == PassNPlayState.player1Turn)
				{
					if(player1Score != player1TargetScore) 
					{
						player1Score += 5;
						score.Text = player1Score.ToString();
					}
				}
				else if(passNPlayState == PassNPlayState.player2Turn)
				{
					if(player2Score != player2TargetScore) 
					{
						player2Score += 5;
						score.Text = player2Score.ToString();
					}
				}
			}
		}
		
		/// <summary>
		/// Runs every 30 s and shortens spawnInterval over time, faster when the word rate rises.
		/// Words per minute is the count since the last check divided by half a minute: 6 words
		/// gives 12.
		/// </summary>
		public void UpdateLetterSpawnTimer(float dt)
		{	
			int numWordsThisCheck = wordsPlayedThisGame.Count;
			float wordsPerMin = (numWordsThisCheck - numWordsLastCheck) / 0.5f;
		
			if (chosenGameMode != GameMode.PassNPlay)
			{
				if (wordsPerMin >= 8) {
					Globals.notificationSystem.AwardAchievement (AchievementIDs.kCreate8Words);
				}
				if (wordsPerMin >= 14) {
					Globals.notificationSystem.AwardAchievement (AchievementIDs.kCreate14Words);
				}
				if (wordsPerMin >= 20) {
					Globals.notificationSystem.AwardAchievement (AchievementIDs.kCreate20Words);
				}
			}
		
			// A new high rate sets lastSpawnAdjustment to a third of the rise, at most 1, and
			// stores the rate; the first rise only sets 0.2 and skips the cut this time.
			if (wordsPerMin > avgWordsPerMin)
			{	
				if (avgWordsPerMin == 0) {
					lastSpawnAdjustment = 0.2f;
				} else {
					lastSpawnAdjustment = (wordsPerMin - avgWordsPerMin) / 3;
					if (lastSpawnAdjustment > 1) {
						lastSpawnAdjustment = 1;
					}
				
					// Cuts shrink with the interval: above 3.5 s it loses 0.2 + 0.3 x adjustment,
					// so 5 s with 0.2 becomes 4.74 s; from 2.5 to 3.5 it loses 0.2 + 0.2 x
					// adjustment; from 1 to 2.5, 0.1 + 0.1 x adjustment.
					if (spawnInterval > 3.5f) {
						spawnInterval -= (0.2f + (lastSpawnAdjustment * 0.3f));
					} else if (spawnInterval > 2.5f && spawnInterval <= 3.5f) {
						spawnInterval -= (0.2f + (lastSpawnAdjustment * 0.2f));
					} else if (spawnInterval > 1.0f && spawnInterval <= 2.5f) {
						spawnInterval -= (0.1f + (lastSpawnAdjustment * 0.1f));
					}
				}
			
				avgWordsPerMin = wordsPerMin;
			}
			else
			{
				// Without a new high rate the interval still shrinks by the same tiers, using the
				// last adjustment.
				if(spawnInterval > 3.5f)
				{
					spawnInterval -= (0.2f + (lastSpawnAdjustment * 0.3f));
				}
				else if(spawnInterval > 2.5f && spawnInterval <= 3.5f) 
				{
					spawnInterval -= (0.2f + (lastSpawnAdjustment * 0.2f));
				}
				else if(spawnInterval > 1.0f && spawnInterval <= 2.5f) 
				{
					spawnInterval -= (0.1f + (lastSpawnAdjustment * 0.1f));
				}
			}
			
			if(spawnInterval < 1.0f) 
			{
				spawnInterval = 1.0f;
			}
			numWordsLastCheck = wordsPlayedThisGame.Count;
		}

		/// <summary>
		/// Per-frame driver for input, clocks and the score counter; nothing runs while the
		/// scheduler is paused or after game over.
		/// </summary>
		public void Tick(float dt)
		{
			if(!SchedulerPaused && gameState != GameState.GameOver)
			{
				UpdateInput(dt);
				UpdateTimer(dt);
				UpdateScore();
			}
		}
        
		/// <summary>
		/// Spends one stored lifeline and resumes play: the clock resets (TimeAttack to 15 s), rows
		/// 0 and 1 are cleared, and UpdateLetterGrid 0.5 s later drops the rest and restarts drops
		/// from the saved countdown.
		/// </summary>
		public void UseLifeline()
		{
			Globals.gameSettings.Lifelines -= 1;
			
			if(autoHintsEnabled && autoHintDisplayed)
			{
				StopAutoHint();
			}
			
			ResumeSchedulerAndActions();
            
			gameState = GameState.InGame;			
			timeSinceLastWord = 0.0f;
			
			if(chosenGameMode == GameMode.TimeAttack)
			{	
				timeLeft = 15.0f;
			}
			
			Unschedule(SpawnLetters);

			// The saved countdown lets UpdateLetterGrid resume drops where they stopped.
			dropTimeLeftBeforeWordRemoved = timeBeforeNextLetterDrop;
				
			for(int x = 0; x < 8; x++)
			{
				if(gameBoard[x, 0].tileUsed)
				{
					gameBoard[x, 0].RemoveTile();
					particleEffectsManager.RemoveBonusTileEffect(gameBoard[x, 0].letterTile.Position);
				}
				
				if(gameBoard[x, 1].tileUsed)
				{
					gameBoard[x, 1].RemoveTile();
					particleEffectsManager.RemoveBonusTileEffect(gameBoard[x, 1].letterTile.Position);
				}
			}
			
			ScheduleInterval(UpdateLetterGrid, 0.5f);
			
			soundManager.PlaySound("lifeline-explosion.wav");
		}
		
		/// <summary>
		/// Declining the lifeline resumes the scheduler so the game-over popup and the bonus
		/// clear-out can animate.
		/// </summary>
		public void ContinueToGameOver()
		{
			ResumeSchedulerAndActions();
			DisplayMiscFeedback(FeedbackType.kGameOver, 0, 0, new Vector2(0, 0));
			RemoveBonusTilesGameEnd();
		}

		/// <summary>
		/// Snaps the counting scores to their targets so results show full totals, hands them to
		/// the game-over UI and replaces this scene with an empty one. Pausing first stops the
		/// repeating interval that invoked this call.
		/// </summary>
		public void DisplayGameOverScreen(float dt)
		{
			PauseSchedulerAndActions();

			currScore = targetScore;
			player1Score = player1TargetScore;
			player2Score = player2TargetScore;
		
			if(chosenGameMode != GameMode.PassNPlay)
			{
				UISystem.SetScene(new GameOver());
				GameOver.Instance.SetValues(timePlayed, currScore, wordsPlayedThisGame, totalCoinsAwarded);
			}
			else
			{
				// Clocks that ran past zero are reported as zero.
				if(player1TimeLeft <= 0.0f)
				{
					player1TimeLeft = 0.0f;
				}
				
				if(player2TimeLeft <= 0.0f)
				{
					player2TimeLeft = 0.0f;
				}
				
				UISystem.SetScene(new GameOverP2P());
				GameOverP2P.Instance.SetValues(player1TimeLeft, player1Score, wordsPlayedThisGameP1, 
				                               player2TimeLeft, player2Score, wordsPlayedThisGameP2);
			}
			
			Director.Instance.ReplaceScene(new Scene());
			
		}
					
		public void CheckAchievements()
		{	
			if(Globals.achievements.wordCount >= 1000)
			{
				Globals.notificationSystem.AwardAchievement(AchievementIDs.k1000Words);
			}
			if(Globals.achievements.wordCount >= 10000)
			{
				Globals.notificationSystem.AwardAchievement(AchievementIDs.k10000Words);
			}
			if(Globals.achievements.wordCount >= 100000)
			{
				Globals.notificationSystem.AwardAchievement(AchievementIDs.k100000Words);
			}
			if(Globals.achievements.gamesPlayed >= 100)
			{
				Globals.notificationSystem.AwardAchievement(AchievementIDs.k100GamesPlayed);
			}
			if(goldsEarnt >= 5)
			{
				Globals.notificationSystem.AwardAchievement(AchievementIDs.kEarn5GoldTiles);
			}
			if(chosenGameMode == GameMode.Classic && currScore >= 100000)
			{
				Globals.notificationSystem.AwardAchievement(AchievementIDs.kScoreOver100k);
			}
			if(!autoHintsEnabled && currScore >= 25000)
			{
				Globals.notificationSystem.AwardAchievement(AchievementIDs.kScoreOver25kNoAutoHint);
			}
			if(!wordRepeatsAllowed && wordsPlayedThisGame.Count >= 100)
			{
				Globals.notificationSystem.AwardAchievement(AchievementIDs.kOver100WordsSingleWordMode);
			}
			if(chosenGameMode == GameMode.Wordsearch && wordsPlayedThisGame.Count >= 50)
			{
				Globals.notificationSystem.AwardAchievement(AchievementIDs.k50WordsWordsearchMode);
			}
			if(chosenGameMode == GameMode.TimeAttack)
			{
				TimeSpan t = TimeSpan.FromSeconds(timePlayed);
				if(t.TotalMinutes >= 4)
				{
					Globals.notificationSystem.AwardAchievement(AchievementIDs.kOver4MinsTimeAttack);
				}
			}
			if(wordsPlayedThisGame.Count > 0)
			{
				// Average over the whole round: 30 words in 180 s gives 10 per minute.
				int wordsPerMin = (int)(wordsPlayedThisGame.Count / (timePlayed / 60));
			
				List<Char> alphabetCheck = new List<char>("ABCDEFGHIJKLMNOPQRSTUVWXYZ");
			
				// Strikes off each word's first letter; an empty list means words began with every
				// letter. Words are stored upper-case, matching these letters.
				foreach(string str in wordsPlayedThisGame)
				{
					foreach(Char ch in alphabetCheck)
					{
						if(str[0] == ch)
						{
							alphabetCheck.Remove(ch);
							break;
						}
					}
				}
						
				if(alphabetCheck.Count <= 0)
				{
					Globals.notificationSystem.AwardAchievement(AchievementIDs.kPlayedWordsStartingWithEveryLetter);
				}
			
				alphabetCheck.Clear();
				alphabetCheck.AddRange("ABCDEFGHIJKLMNOPQRSTUVWXYZ");
				
				// Same idea over every letter of every word, checked after each word so the award
				// ends the loop as soon as the alphabet is covered.
				foreach(string word in wordsPlayedThisGame)
				{
					
					foreach(Char ch in word)
					{
						if(alphabetCheck.Contains(ch))
						{
							alphabetCheck.Remove(ch);
						}				
					}
				
					if(alphabetCheck.Count <= 0)
					{
						Globals.notificationSystem.AwardAchievement(AchievementIDs.kAZAchievement);
						break;
					}
				}
			
			
							
				if(wordsPerMin >= 8)
				{
					Globals.notificationSystem.AwardAchievement(AchievementIDs.kAverage8Words);
				}
				if(wordsPerMin >= 10)
				{
					Globals.notificationSystem.AwardAchievement(AchievementIDs.kAverage10Words);
				}
				if(wordsPerMin >= 12)
				{
					Globals.notificationSystem.AwardAchievement(AchievementIDs.kAverage12Words);
				}
			
				if(wordsPlayedThisGame.Contains("UNDERLINE"))
				{
					Globals.notificationSystem.AwardAchievement(AchievementIDs.kUnderlineAchievement);
				}
			
				if(wordsPlayedThisGame.Contains("ALBINO") && wordsPlayedThisGame.Contains("PIXEL"))
				{
					Globals.notificationSystem.AwardAchievement(AchievementIDs.kAlbinoPixelAchievement);
				}
			}
			
			// Saving runs on a background task so this thread does not wait for it.
			Task.Factory.StartNew(() => 
			{ 
				Globals.achievements.Save();
			});
		}

		/// <summary>
		/// One pass of the end-of-round clear-out, repeated every 0.6 s: it takes the first special
		/// tile (bonus or multiplier), applies its effect and credits coins (200, 400, 800 for
		/// bronze, silver, gold), then stops scanning. A pass that finds none unschedules itself
		/// and shows results 1.5 s later.
		/// </summary>
		public void RemoveBonusTiles(float dt)
		{
			bool tileRemoved = false;
			
			for(int x = 0; x < 8; x++)
			{
				for(int y = 0; y < 8; y++)
				{
					if(gameBoard[x, y].tileUsed)
					{
						LetterNodeType letterNodeType = gameBoard[x, y].letterNodeType;
			
						if(letterNodeType != LetterNodeType.kDefaultTile)
						{
							Vector2i pos = new Vector2i(x, y);
							ApplyBonusEffectGameEnd(pos);
							tileRemoved = true;
							
							switch(letterNodeType)
							{
								case LetterNodeType.kBronzeBonus:
									totalCoinsAwarded += 200;
									break;
								case LetterNodeType.kSilverBonus:
									totalCoinsAwarded += 400;
									break;
								case LetterNodeType.kGoldBonus:
									totalCoinsAwarded += 800;
									break;
							}
			
							// Setting both counters to 8 ends the inner loop and, after x++, the
							// outer one, so one tile is handled per pass.
							x = 8;
							y = 8;
						}
					}
				}
			}
	
			if(!tileRemoved)
			{
				Unschedule(RemoveBonusTiles);
				ScheduleInterval(DisplayGameOverScreen, 1.5f);
			}
		}

		/// <summary>
		/// Entry point for every ending; returns at once if the round is already over, so a second
		/// trigger does nothing.
		/// </summary>
		public void RemoveBonusTilesGameEnd()
		{
			if(gameState == GameState.GameOver)
			{
				return;
			}
			
			if(autoHintsEnabled && autoHintDisplayed)
			{
				StopAutoHint();
			}
			Unschedule(UpdateTimer);
			Unschedule(SpawnLetters);
			// GameOver stops Tick, freezing input, clocks and the score counter from here.
			gameState = GameState.GameOver;
		
			float wait = 0.0f;
			
			if(chosenGameMode != GameMode.PassNPlay)
			{
				// Lifetime word and game counts rise before CheckAchievements reads them;
				// PassNPlay rounds are not counted.
				Globals.achievements.wordCount += wordsPlayedThisGame.Count;
				Globals.achievements.gamesPlayed++;
				CheckAchievements();
				// Several unlocks share one summary notification and a single unlock is shown on
				// its own; either way results wait 1.5 s instead of 1.0 s.
				if(Globals.notificationSystem.achievementsUnlocked.Count > 1) {
					Globals.notificationSystem.CreateNotification("achievement-trophy-on.png", Globals.notificationSystem.achievementsUnlocked.Count.ToString() + " Achievements Unlocked", new Vector2(283, 0));
					Globals.notificationSystem.achievementsUnlocked.Clear();
					wait = 1.5f;
				}
				else if(Globals.notificationSystem.achievementsUnlocked.Count == 1) {
					Globals.notificationSystem.DisplayAchievement(Globals.notificationSystem.achievementsUnlocked[0]);
					Globals.notificationSystem.achievementsUnlocked.Clear();
					wait = 1.5f;
				}
			}
				
			bool tileRemoved = false;
		
			// First pass of the same one-tile scan as RemoveBonusTiles; if it found a tile,
			// RemoveBonusTiles carries on every 0.6 s.
			for(int x = 0; x < 8; x++)
			{
				for(int y = 0; y < 8; y++)
				{
					if(gameBoard[x, y].tileUsed)
					{
						LetterNodeType letterNodeType = gameBoard[x, y].letterNodeType;
				
						if(letterNodeType != LetterNodeType.kDefaultTile)
						{
							Vector2i pos = new Vector2i(x, y);
							ApplyBonusEffectGameEnd(pos);
							tileRemoved = true;
							
							switch(letterNodeType)
							{
								case LetterNodeType.kBronzeBonus:
									totalCoinsAwarded += 200;
									break;
								case LetterNodeType.kSilverBonus:
									totalCoinsAwarded += 400;
									break;
								case LetterNodeType.kGoldBonus:
									totalCoinsAwarded += 800;
									break;
							}
						
							x = 8;
							y = 8;
						}
					}
				}
			}
				
			if(!tileRemoved)
			{
				if(wait > 0.0f)
				{
					ScheduleInterval(DisplayGameOverScreen, wait);
				}
				else
				{
					ScheduleInterval(DisplayGameOverScreen, 1.0f);
				}
			}
			else
			{
				ScheduleInterval(RemoveBonusTiles, 0.6f);
			}
		}
		
		/// <summary>
		/// Order matters: the effects and popup read the tile's position, then the tile is removed
		/// before ApplyBonusEffect, which may clear neighbours. The board is compacted 0.4 s later,
		/// before the next 0.6 s pass.
		/// </summary>
		public void ApplyBonusEffectGameEnd(Vector2i bonusPos)
		{
			gameBoard[bonusPos.X, bonusPos.Y].RemoveTileEffect();
			
			LetterNodeType bonusType = gameBoard[bonusPos.X, bonusPos.Y].letterNodeType;
			
			particleEffectsManager.RemoveBonusTileEffect(gameBoard[bonusPos.X, bonusPos.Y].letterTile.Position);
			DisplayScorePopup(bonusType, bonusPos);
			gameBoard[bonusPos.X, bonusPos.Y].RemoveTile();
			ApplyBonusEffect(bonusType, bonusPos);
		
			ScheduleInterval(UpdateLetterGrid, 0.4f);
		}

		/// <summary>
		/// Maps a touch to the nearest cell by adding half a cell (32.5) before dividing by 65:
		/// (250, 174) gives (227.5 / 65, 162.5 / 65) = (3.5, 2.5), truncated to (3, 2). Only
		/// touches within 25 px of that cell's centre count, leaving gaps between cells where a
		/// drag adds nothing.
		/// </summary>
		public void GetNearestLetter(Vector2 point)
		{
			int xPos = (int)((point.X - xBoardOffset + 32.5f) / 65);
			int yPos = (int)((point.Y - yBoardOffset + 32.5f) / 65);
		
			if(xPos < 0)
			{
				xPos = 0;
			}
			if(xPos > 7)
			{
				xPos = 7;
			}
			
			if(yPos < 0)
			{
				yPos = 0;
			}
			if(yPos > 7)
			{
				yPos = 7;
			}
		
			if(!gameBoard[xPos, yPos].tileUsed)
			{
				return;
			}
		
			if(Utilities.GetDistanceBetweenPoints(point, gameBoard[xPos, yPos].position) <= 25.0f)
			{
				// Touching a tile already in the word: in AnythingGoes it is ignored; otherwise
				// going back to any tile but the last marks the whole word invalid, which EndWord
				// rejects.
				if(currentWord.Contains(new Vector2i(xPos, yPos)))
				{
					if(gameState == GameState.AnythingGoes)
					{
						return;
					}
					if(!currentWord[currentWord.Count - 1].Equals(new Vector2i(xPos, yPos)))
					{
						currentWordIsValid = false;
					}
						
					return;
				}
			
				// Outside AnythingGoes a new tile must touch the last one, diagonals included.
				if(currentWord.Count >= 1 && gameState != GameState.AnythingGoes)
				{
					if(FMath.Abs(xPos - lastTilePos.X) > 1 || FMath.Abs(yPos - lastTilePos.Y) > 1)
					{
						return;
					}
				}
			
				// A word holds at most 12 tiles.
				if(currentWord.Count < 1 || !lastTilePos.Equals(new Vector2i(xPos, yPos)) && currentWord.Count < 12)
				{
					currentWord.Add(new Vector2i(xPos, yPos));

					// Selection shows the next frame, wrapping from column 29 to column 0 of the
					// row below; EndWord and ResetAnythingGoesWord undo it with the mirror step.
					if(gameBoard[xPos,yPos].letterTile.TileIndex2D.X >= 29)
					{
						gameBoard[xPos,yPos].letterTile.TileIndex2D.X = 0;
						gameBoard[xPos,yPos].letterTile.TileIndex2D.Y--;
					}
					else
					{
						gameBoard[xPos,yPos].letterTile.TileIndex2D.X++;
					}
				
					lastTilePos = new Vector2i(xPos, yPos);
				}
			}
		}

		/// <summary>
		/// A 'Qu' tile adds two characters, so newWord can be longer than currentWord: tiles Qu, I,
		/// T give 'QuIT', length 4.
		/// </summary>
		public void CreateWord()
		{
			newWord = "";
		
			for(int i = 0; i < currentWord.Count; i++)
			{
				Vector2i tempLetterPos = currentWord[i];
				string tempLetter = gameBoard[tempLetterPos.X, tempLetterPos.Y].letter;
				newWord += tempLetter;	
			}
		}
	
		/// <summary>
		/// Looks newWord up in Globals.wordList, whose entries are compared in lower case. A '?'
		/// matches any character: the list is scanned for the first same-length word matching at
		/// every other position, newWord becomes that word in upper case, and that one match
		/// decides the result. With repeats off, a word already in wordsPlayedThisGame is refused.
		/// </summary>
		public bool CheckWordIsValid()
		{
			if(newWord.IndexOf("?", System.StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				foreach(string tempWord in Globals.wordList)
				{
					if(tempWord.Length == newWord.Length)
					{
						bool wordMatches = true;
					
						for(int i = 0; i < tempWord.Length; i++)
						{
							if(tempWord[i] != newWord.ToLower()[i] && newWord[i] != '?')
							{
								wordMatches = false;
								break;
							}
						}	
						
						if(wordMatches)
						{
							if(wordRepeatsAllowed)
							{
								newWord = tempWord.ToUpper();

								return true;
							}
							else if(!wordRepeatsAllowed)
							{
								newWord = tempWord.ToUpper();
							
								if(wordsPlayedThisGame.Contains(newWord.ToUpper()))
								{
									return false;
								}
								return true;
							}
						}
					}
				}		
			}
			else if(Globals.wordList.Contains(newWord.ToLower()))
			{
				if(wordRepeatsAllowed)
				{
					return true;
				}
				else if(!wordRepeatsAllowed)
				{
					if(wordsPlayedThisGame.Contains(newWord.ToUpper()))
					{
						return false;
					}
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// True only when the traced tiles are the hint's tiles in the same order; with no hint
		/// shown autoHintWord is empty and any traced word gives false.
		/// </summary>
		public bool UsedAutoHintWord()
		{
			if(currentWord.Count == autoHintWord.Count)
			{
				for(int i = 0; i < currentWord.Count; i++)
				{
					if(currentWord[i] != autoHintWord[i])
					{
						return false;
					}
				}
			}
			else
			{
				return false;
			}

			return true;
		}
	
		/// <summary>
		/// Scores and removes an accepted word: drops pause with the countdown saved, each tile is
		/// scored and removed or turned into a reward tile, bonus effects fire, and the mode's
		/// clock and score target rise; UpdateLetterGrid settles the board 0.5 s later and resumes
		/// drops.
		/// </summary>
		public void RemoveWord()
		{
			if(chosenGameMode == GameMode.Classic || chosenGameMode == GameMode.TimeAttack || chosenGameMode == GameMode.PassNPlay)
			{
				Unschedule(SpawnLetters);
				dropTimeLeftBeforeWordRemoved = timeBeforeNextLetterDrop;
			}
		
			int wordMultiplier = 1;
			int wordScore = 0;
		
			Vector2i bronzePos = new Vector2i(0, 0);
			Vector2i silverPos = new Vector2i(0, 0);
		
			bool foundBronCoin = false;
			bool foundSilvCoin = false;
			bool foundGoldCoin = false;
		
			// Read before StopAutoHint clears autoHintWord.
			var usedAutoHint = UsedAutoHintWord();
			
			if(autoHintsEnabled && autoHintDisplayed)
			{
				StopAutoHint();
			}
			
			// The hint word gets no praise popup or length bonus.
			if(!usedAutoHint)
			{
				CheckWhetherToPostFeedback();
			}
					
			for(int i = 0; i < currentWord.Count; i++)
			{		
				Vector2i tempLetterPos = currentWord[i];
			
				LetterNodeType letterNodeType = gameBoard[tempLetterPos.X, tempLetterPos.Y].letterNodeType;
		
				//Switching on tile types (bonus / multipier / normal)
			
				switch(letterNodeType)
				{
					// Plain letters add their tier score, multiplier tiles multiply the total and
					// add nothing themselves: C, A, 2x, S gives (25 + 10 + 10) x 2 = 90.
					case LetterNodeType.kDefaultTile:
						wordScore += GetLetterScore(gameBoard[tempLetterPos.X, tempLetterPos.Y].letter);
						particleEffectsManager.RemoveTileEffect(gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.Position);
						break;
					case LetterNodeType.kMultiplier2x:
						wordMultiplier *= 2;
						particleEffectsManager.RemoveMultiplierTileEffect(gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.Position, letterNodeType);
						break;
					case LetterNodeType.kMultiplier3x:
						wordMultiplier *= 3;
						particleEffectsManager.RemoveMultiplierTileEffect(gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.Position, letterNodeType);
						break;
					case LetterNodeType.kMultiplier4x:
						wordMultiplier *= 4;
						particleEffectsManager.RemoveMultiplierTileEffect(gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.Position, letterNodeType);
						break;
					case LetterNodeType.kMultiplier5x:
						wordMultiplier *= 5;
						particleEffectsManager.RemoveMultiplierTileEffect(gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.Position, letterNodeType);
						break;
					case LetterNodeType.kMultiplier6x:
						wordMultiplier *= 6;
						particleEffectsManager.RemoveMultiplierTileEffect(gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.Position, letterNodeType);
						break;
					case LetterNodeType.kMultiplier7x:
						wordMultiplier *= 7;
						particleEffectsManager.RemoveMultiplierTileEffect(gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.Position, letterNodeType);
						break;
					case LetterNodeType.kMultiplier8x:
						wordMultiplier *= 8;
						particleEffectsManager.RemoveMultiplierTileEffect(gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.Position, letterNodeType);
						break;
					case LetterNodeType.kBronzeBonus:
						particleEffectsManager.RemoveBonusTileEffect(gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.Position);
						bronzePos = tempLetterPos;
						foundBronCoin = true;
						break;
					case LetterNodeType.kSilverBonus:
						particleEffectsManager.RemoveBonusTileEffect(gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.Position);
						silverPos = tempLetterPos;
						foundSilvCoin = true;
						break;
					case LetterNodeType.kGoldBonus:
						particleEffectsManager.RemoveBonusTileEffect(gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.Position);
						foundGoldCoin = true;
						break;
					default:
						break;
				}
		
				if(letterNodeType == LetterNodeType.kBronzeBonus || letterNodeType == LetterNodeType.kSilverBonus || letterNodeType == LetterNodeType.kGoldBonus)
				{
					soundManager.PlaySound("bonus-used.wav");
				}
				
				if(letterNodeType != LetterNodeType.kDefaultTile)
				{
					gameBoard[tempLetterPos.X, tempLetterPos.Y].RemoveTileEffect();
				}
			
				// Reward tiles: with a streak above 1 the first tile becomes a multiplier built
				// from currentWordStreak and the second takes the length reward; otherwise the
				// first takes it. 4 characters earn bronze, 5 silver, 6 or more gold, unless the
				// word used a multiplier or was the hint; all other tiles are removed.
				if(currentWordStreak > 1 && i == 0)
				{	
					gameBoard[tempLetterPos.X, tempLetterPos.Y].ReplaceTileWithMultiplier(currentWordStreak);
				}
				else if((currentWordStreak > 1 && i == 1) || (currentWordStreak <= 1 && i == 0))
				{
					if(newWord.Length == 4 && !wordContainedMultiplier && !usedAutoHint)
					{
						Globals.notificationSystem.AwardAchievement(AchievementIDs.k4LetterWord);
						gameBoard[tempLetterPos.X, tempLetterPos.Y].ReplaceTileWithBonus(LetterNodeType.kBronzeBonus);
					}
					else if(newWord.Length == 5 && !wordContainedMultiplier && !usedAutoHint)
					{
						Globals.notificationSystem.AwardAchievement(AchievementIDs.k5LetterWord);
						gameBoard[tempLetterPos.X, tempLetterPos.Y].ReplaceTileWithBonus(LetterNodeType.kSilverBonus);
					}
					else if(newWord.Length >= 6 && !wordContainedMultiplier && !usedAutoHint)
					{
						Globals.notificationSystem.AwardAchievement(AchievementIDs.k6LetterWord);
						goldsEarnt++;
						gameBoard[tempLetterPos.X, tempLetterPos.Y].ReplaceTileWithBonus(LetterNodeType.kGoldBonus);
					}
					else
					{
						gameBoard[tempLetterPos.X, tempLetterPos.Y].RemoveTile();
					}
				}
				else if(currentWordStreak <= 1 || i != 0)
				{
					gameBoard[tempLetterPos.X, tempLetterPos.Y].RemoveTile();
				}
			}
			
			// Bronze fires only without gold, since gold already clears the neighbours of every
			// word tile, bronze's included. Each block sets only its own chain flag;
			// RemoveAdjacentTile adds flags for bonuses it sets off, which is how all three can
			// end up true.
			if(foundBronCoin && !foundGoldCoin)
			{
				bonusesChained[0] = true;
				bonusesChained[1] = false;
				bonusesChained[2] = false;
				
				ApplyBonusEffect(LetterNodeType.kBronzeBonus, bronzePos);
			}
		
			if(foundSilvCoin)
			{
				bonusesChained[0] = false;
				bonusesChained[1] = true;
				bonusesChained[2] = false;
				
				ApplyBonusEffect(LetterNodeType.kSilverBonus, silverPos);
			}
		
			if(foundGoldCoin)
			{
				bonusesChained[0] = false;
				bonusesChained[1] = false;
				bonusesChained[2] = true;
			
				// Gold reads currentWord, so the position passed is not used.
				ApplyBonusEffect(LetterNodeType.kGoldBonus, new Vector2i(0, 0));
			}
		
			if(bonusesChained[0] && bonusesChained[1] && bonusesChained[2])
			{
				Globals.notificationSystem.AwardAchievement(AchievementIDs.kBonusChain);
			}
		
			// The hint word scores 5 per tile, ignoring letters and multipliers.
			if (usedAutoHint)
			{
				wordScore = currentWord.Count * 5;
			}
			else 
			{
				wordScore *= wordMultiplier;
			}
			
			// TimeAttack gains word length times multiplier in seconds, capped at 30: a 5-letter
			// word with a 2x tile adds 10 s; the hint word adds 2 s.
			if(chosenGameMode == GameMode.TimeAttack)
			{
				if(!usedAutoHint)
				{
					timeLeft += (newWord.Length * wordMultiplier);
				}
				else
				{
					timeLeft += 2.0f;
				}

				if(timeLeft > 30.0f)
				{
					timeLeft = 30.0f;
				}
			}
			else if(chosenGameMode == GameMode.PassNPlay)
			{
				if(passNPlayState == PassNPlayState.player1Turn)
				{
					player1TimeLeft += (newWord.Length * wordMultiplier);

					if(player1TimeLeft >= 30.0f)
					{
						player1TimeLeft = 30.0f;
					}
				}
				else if(passNPlayState == PassNPlayState.player2Turn)
				{
					player2TimeLeft += (newWord.Length * wordMultiplier);

					if(player2TimeLeft >= 30.0f)
					{
						player2TimeLeft = 30.0f;
					}
				}
				
			}
			
			soundManager.PlaySound("valid-word.wav");
			
			if(chosenGameMode != GameMode.PassNPlay)
			{
				targetScore += wordScore;
			}
			else
			{
				// Each word ends the PassNPlay turn: clock and input stop here and
				// UpdateLetterGrid passes the turn.
				passNPlayPauseStopTimer = true;

				if(passNPlayState == PassNPlayState.player1Turn)
				{
					player1TargetScore += wordScore;
				}	
				else if(passNPlayState == PassNPlayState.player2Turn)
				{
					player2TargetScore += wordScore;
				}	
			}
			
			ScheduleInterval(UpdateLetterGrid, 0.5f);
		}
	
		/// <summary>
		/// Applies gravity column by column, then decides what follows: a new wave when the board
		/// is thin, otherwise resumed drops and a fresh Solve. Scheduled as an interval, it
		/// unschedules itself at the end, so it runs once per request.
		/// </summary>
		public void UpdateLetterGrid(float dt)
		{
			int numTilesUsed = 0;
			int numColumnsWithTwoOrFewerTilesUsed = 0;
			int numColumnsWithOneOrFewerTilesUsed = 0;
			int numTilesInColumn = 0; 
		
			//Transfer tiles around in 2d tile array, then loop through gameBoard adding letterTiles to "tiles" batch object
			for(int i = 0; i < 8; i++)
			{
				numTilesInColumn = 0;
				
				for(int j = 0; j < 8; j++) 
				{
					if(!gameBoard[i, j].tileUsed) 
					{					
						// For an empty cell, the nearest used cell above moves down into it with a
						// new sprite starting from the old position, and k = 8 ends the search;
						// tiles in rows 0, 2 and 5 end in rows 0, 1 and 2.
						for(int k = j; k < 8; k++)
						{
							if(gameBoard[i, k].tileUsed)
							{
								//Create a new tile to move after the move action
								SpriteTile newTile = CreateNewLetterTile(gameBoard[i, k].letter, gameBoard[i, k].letterNodeType);
								newTile.CenterSprite();
								
								newTile.Position = gameBoard[i, k].letterTile.Position;
		
								//Remove the old tile from the batch
								tiles.RemoveChild(gameBoard[i, k].letterTile, true);
								gameBoard[i, k].RemoveTileEffect();
							
								//Original position is now false
								gameBoard[i, k].tileUsed = false;
								
								//New position is now true
								gameBoard[i, j].tileUsed = true;
								gameBoard[i, j].letter = gameBoard[i, k].letter;
								gameBoard[i, j].letterTile = newTile;
								gameBoard[i, j].letterNodeType = gameBoard[i, k].letterNodeType;
								// Clearing the vacated cell's type stops it being counted as a
								// special tile later.
								gameBoard[i, k].letterNodeType = LetterNodeType.kDefaultTile;
								
								float distance = Utilities.GetDistanceBetweenPoints(newTile.Position, gameBoard[i, j].position);
		
								float duration = distance/325;
		
								MoveTo move = new MoveTo(gameBoard[i, j].position, duration);
								Sequence seq = new Sequence();
								seq.Add(move);
							
								// Special tiles get their sparkle back after the move, since the
								// old sprite's effect was removed above.
								if(gameBoard[i, j].letterNodeType == LetterNodeType.kMultiplier2x || gameBoard[i, j].letterNodeType == LetterNodeType.kMultiplier3x
								   || gameBoard[i, j].letterNodeType == LetterNodeType.kMultiplier4x || gameBoard[i, j].letterNodeType == LetterNodeType.kMultiplier5x
								   || gameBoard[i, j].letterNodeType == LetterNodeType.kMultiplier6x || gameBoard[i, j].letterNodeType == LetterNodeType.kMultiplier7x
								   || gameBoard[i, j].letterNodeType == LetterNodeType.kMultiplier8x)
								{
									seq.Add(new CallFunc(gameBoard[i, j].AddSparkleToTile));
									gameBoard[i, j].letterTile.RunAction(seq);
								}
								else if(gameBoard[i, j].letterNodeType == LetterNodeType.kBronzeBonus || gameBoard[i, j].letterNodeType == LetterNodeType.kSilverBonus
								        || gameBoard[i, j].letterNodeType == LetterNodeType.kGoldBonus)
								{
									seq.Add(new CallFunc(gameBoard[i, j].AddBonusSparkleToTile));
									gameBoard[i, j].letterTile.RunAction(seq);
								}
								else
								{
									gameBoard[i, j].letterTile.RunAction(move);
								}

								tiles.AddChild(gameBoard[i, j].letterTile);
								
								k = 8;
								numTilesUsed++;
								numTilesInColumn++;
							}
						
						}
					}
					else
					{
						numTilesUsed++;
						numTilesInColumn++;
					}
				}
			
				// Thin columns are counted for the wave rule below.
				if(numTilesInColumn <= 2)
				{
					numColumnsWithTwoOrFewerTilesUsed++;
				}
				if(numTilesInColumn <= 1)
				{
					numColumnsWithOneOrFewerTilesUsed++;
				}
			}
		
			if(chosenGameMode == GameMode.Classic || chosenGameMode == GameMode.TimeAttack || chosenGameMode == GameMode.PassNPlay)
			{
				bool topRowUsed = false;
				for(int i = 0; i < 8; i++)
				{
					if(gameBoard[i, 7].tileUsed)
					{
						topRowUsed = true;
					}
				}
				
				displayWarningForHighColumn = topRowUsed;
			}
		
			// Once the round is over the board is only settled, with no drops, wave or turn
			// change.
			if(gameState != GameState.GameOver)
			{
				if(chosenGameMode == GameMode.Classic || chosenGameMode == GameMode.TimeAttack || chosenGameMode == GameMode.PassNPlay) 
				{
					// A new wave comes when at most 16 tiles remain, at least four columns hold
					// two or fewer, or at least three hold one or fewer.
					if(numTilesUsed <= 16 || numColumnsWithTwoOrFewerTilesUsed >= 4 || numColumnsWithOneOrFewerTilesUsed >= 3) //Spawn new wave of letters
					{
						timeSinceLastWord = 0.0f;
						Unschedule(SpawnLetters);
						SpawnNewWaveOfLetters();
					}
					else if(gameState != GameState.Frozen)
					{
						// Drops resume from the countdown saved when the word was removed: with
						// 1.8 s left, the next letter falls 1.8 s after the board settles.
						timeBeforeNextLetterDrop = dropTimeLeftBeforeWordRemoved;
						ScheduleInterval(SpawnLetters, dropTimeLeftBeforeWordRemoved);
					
						RunAction(new CallFunc(Solve));
						
						// After a word in PassNPlay the turn passes one second later.
						if(chosenGameMode == GameMode.PassNPlay)
						{
							Sequence seqP2P = new Sequence();
							seqP2P.Add(new DelayTime(1.0f));

							if(passNPlayState == PassNPlayState.player1Turn)
							{
								seqP2P.Add(new CallFunc(() => 
								{
									UpdatePassNPlayState(PassNPlayState.player2StartTurn);
								}));
							}
							else if(passNPlayState == PassNPlayState.player2Turn)
							{
								seqP2P.Add(new CallFunc(() => 
								{
									UpdatePassNPlayState(PassNPlayState.player1StartTurn);
								}));
							}

							RunAction(seqP2P);
						}
					}
				}
				else if(chosenGameMode == GameMode.Wordsearch)
				{
					RefillGrid();
				}
			}
		
			Unschedule(UpdateLetterGrid);
		}

		/// <summary>
		/// Tops every column up to five tiles with staggered intro drops, restarts the drop timer
		/// after them and rescans the board.
		/// </summary>
		public void SpawnNewWaveOfLetters()
		{
			DisplayMiscFeedback(FeedbackType.kNewWave, 250, 100, new Vector2(0, 0));
			
			// rowsUsed[i] counts the used cells in column i.
			int[] rowsUsed = new int[8];
			delayTime = 0.0f;
		
			for(int i = 0; i < 8; i++) 
			{
				rowsUsed[i] = 0;
			
				for(int j = 0; j < 8; j++)
				{
					if(gameBoard[i, j].tileUsed)
					{
						rowsUsed[i]++;
					}
				}
			}
					
			for(int i = 0; i < 8; i++) 
			{
				if(rowsUsed[i] < 5) 
				{
					int startPoint = rowsUsed[i];
				
					for(int j = startPoint; j < 5; j++) 
					{
						SpawnLetter(i, false, true, false);
						delayTime += 0.05f;
					}
				}
			}
			
			timeSinceLastWord = 0.0f;

			if(gameState != GameState.Frozen)
			{
				// The first regular drop waits the full interval plus the stagger: ten letters
				// give delayTime 0.5, so with a 4 s interval it comes 4.5 s later.
				timeBeforeNextLetterDrop = spawnInterval + delayTime;
				
				Instance.ScheduleInterval(Instance.SpawnLetters, timeBeforeNextLetterDrop); 
			}
			else if(gameState == GameState.Frozen)
			{
				// A wave ends any freeze at once, and EndFreeze restarts drops.
				EndFreeze(0.0f);
			}
			delayTime = 0.0f;
		
			RunAction(new CallFunc(Solve));
			
			if(chosenGameMode == GameMode.PassNPlay)
			{
				// In PassNPlay a wave also ends the turn, half a second later.
				passNPlayPauseStopTimer = true;

				Sequence seqP2P = new Sequence();
				seqP2P.Add(new DelayTime(0.5f));

				if(passNPlayState == PassNPlayState.player1Turn)
				{
					seqP2P.Add(new CallFunc(() => 
					{
						UpdatePassNPlayState(PassNPlayState.player2StartTurn);
					}));
				}
				else if(passNPlayState == PassNPlayState.player2Turn)
				{
					seqP2P.Add(new CallFunc(() => 
					{
						UpdatePassNPlayState(PassNPlayState.player1StartTurn);
					}));
				}

				RunAction(seqP2P);
			}
		}
		
		/// <summary>
		/// Wordsearch keeps the board full: each column is filled to all eight rows with regular
		/// drops, then the board is rescanned for hints.
		/// </summary>
		public void RefillGrid()
		{
			int[] rowsUsed = new int[8];
			delayTime = 0.0f;
			
			for(int i = 0; i < 8; i++) 
			{
				rowsUsed[i] = 0;
				
				for(int j = 0; j < 8; j++)
				{
					if(gameBoard[i, j].tileUsed)
					{
						rowsUsed[i]++;
					}
				}
			}
					
			for(int i = 0; i < 8; i++) 
			{
				if(rowsUsed[i] < 8) 
				{
					int startPoint = rowsUsed[i];
					
					for(int j = startPoint; j < 8; j++) 
					{
						SpawnLetter(i, false, false, false);
						delayTime += 0.05f;
					}
				}
			}
			
			delayTime = 0.0f;
		
			RunAction(new CallFunc(Solve));
		}
		
		/// <summary>
		/// Animates one of the three prebuilt popups (new wave, game over, time's up); any other
		/// type leaves feedbackSprite null. Timeline: bounce in at 0, shrink away from 0.7 s, hide
		/// and add scoreToAdd at 1.1 s. Coins are credited at once.
		/// </summary>
		public void DisplayMiscFeedback(FeedbackType feedbackType, int scoreToAdd, int coinsToAward, Vector2 spawnPos)
		{	
			SpriteTile feedbackSprite = null;
			
			switch(feedbackType)
			{
				case(FeedbackType.kNewWave):
					feedbackSprite = nextWavePopup;
					break;
				case(FeedbackType.kGameOver):
					feedbackSprite = gameOverPopup;
					break;
				case(FeedbackType.kTimesUp):
					feedbackSprite = timesUpPopup;
					break;
			}
			
			feedbackSprite.CenterSprite();
			feedbackSprite.Position = new Vector2(283, 200);
			feedbackSprite.Scale = new Vector2(0.25f, 0.25f);
			feedbackSprite.Visible = true;
		
			ScaleTo scaleToA = new ScaleTo(new Vector2(1.1f, 1.1f), 0.3f);
			ScaleTo scaleToB = new ScaleTo(new Vector2(0.9f, 0.9f), 0.1f);
			ScaleTo scaleToC = new ScaleTo(new Vector2(1.0f, 1.0f), 0.2f);
		
			Sequence scaleBounce = new Sequence();
			scaleBounce.Add(scaleToA);
			scaleBounce.Add(scaleToB);
			scaleBounce.Add(scaleToC);
		
			MoveBy moveEntrance = new MoveBy(new Vector2(0, 50), 0.3f);
		
			CallFunc entranceAnim = new CallFunc(() => 
			{
				feedbackSprite.RunAction(scaleBounce);
				feedbackSprite.RunAction(moveEntrance);
			});
		
			CallFunc exitAnim = new CallFunc(() => 
			{
				feedbackSprite.RunAction(new ScaleTo(new Vector2(0.0f, 0.0f), 0.4f));
				feedbackSprite.RunAction(new MoveBy(new Vector2(0, 150), 0.4f));
			});
			
			Sequence seq = new Sequence();
			seq.Add(entranceAnim);
			seq.Add(new DelayTime(0.7f));
			seq.Add(exitAnim);
			seq.Add(new DelayTime(0.4f));
			seq.Add(new CallFunc(() => 
			{
				Instance.AddScore(scoreToAdd);
				
				feedbackSprite.Visible = false;
			}));
			feedbackSprite.RunAction(seq);
		
			totalCoinsAwarded += coinsToAward;
		}
			
		/// <summary>
		/// Same timeline as DisplayMiscFeedback, but with a new sprite from the 5-by-7 Feedback.png
		/// sheet, added to feedbackList and removed at the end; Y is capped at 460 before the
		/// upward moves.
		/// </summary>
		public void DisplayFeedback(FeedbackType feedbackType, int scoreToAdd, int coinsToAward, Vector2 spawnPos)
		{	
			SpriteTile feedbackText = Utilities.TiledSpriteFromFile("Feedback.png", 5, 7);
		
			switch(feedbackType)
			{
				case(FeedbackType.kGoodOneW):
					feedbackText.TileIndex2D = new Vector2i(2, 0);
					break;
				case(FeedbackType.kExcellentW):
					feedbackText.TileIndex2D = new Vector2i(0, 0);
					break;
				case(FeedbackType.kFantasticW):
					feedbackText.TileIndex2D = new Vector2i(1, 0);
					break;
				case(FeedbackType.kIncredibleW):
					feedbackText.TileIndex2D = new Vector2i(3, 0);
					break;
				case(FeedbackType.kBrilliantW):
					feedbackText.TileIndex2D = new Vector2i(4, 1);
					break;
				case(FeedbackType.kAwesomeW):
					feedbackText.TileIndex2D = new Vector2i(3, 1);
					break;
				case(FeedbackType.kGoodOneB):
					feedbackText.TileIndex2D = new Vector2i(0, 3);
					break;
				case(FeedbackType.kExcellentB):
					feedbackText.TileIndex2D = new Vector2i(3, 4);
					break;
				case(FeedbackType.kFantasticB):
					feedbackText.TileIndex2D = new Vector2i(4, 4);
					break;
				case(FeedbackType.kIncredibleB):
					feedbackText.TileIndex2D = new Vector2i(1, 3);
					break;
				case(FeedbackType.kBrilliantB):
					feedbackText.TileIndex2D = new Vector2i(2, 4);
					break;
				case(FeedbackType.kAwesomeB):
					feedbackText.TileIndex2D = new Vector2i(1, 4);
					break;
				case(FeedbackType.kAlreadyUsed):
					feedbackText.TileIndex2D = new Vector2i(4, 0);
					break;
				case(FeedbackType.kNoFeedback):
					break;
				case(FeedbackType.kNewWave):
					break;
			}
			
			feedbackText.CenterSprite();
			feedbackText.Position = spawnPos;
		
			if(feedbackText.Position.Y > 460)
			{
				feedbackText.Position = new Vector2(feedbackText.Position.X, 460);
			}
			
			feedbackText.Scale = new Vector2(0.25f, 0.25f);
			
			feedbackList.AddChild(feedbackText);
		
			ScaleTo scaleToA = new ScaleTo(new Vector2(1.1f, 1.1f), 0.3f);
			ScaleTo scaleToB = new ScaleTo(new Vector2(0.9f, 0.9f), 0.1f);
			ScaleTo scaleToC = new ScaleTo(new Vector2(1.0f, 1.0f), 0.2f);
		
			Sequence scaleBounce = new Sequence();
			scaleBounce.Add(scaleToA);
			scaleBounce.Add(scaleToB);
			scaleBounce.Add(scaleToC);

			MoveBy moveEntrance = new MoveBy(new Vector2(0, 50), 0.3f);
		
			CallFunc entranceAnim = new CallFunc(() => 
			{
				feedbackText.RunAction(scaleBounce);
				feedbackText.RunAction(moveEntrance);
			});
		
			CallFunc exitAnim = new CallFunc(() => 
			{
				feedbackText.RunAction(new ScaleTo(new Vector2(0.0f, 0.0f), 0.4f));
				feedbackText.RunAction(new MoveBy(new Vector2(0, 150), 0.4f));
			});
			
			Sequence seq = new Sequence();
			seq.Add(entranceAnim);
			seq.Add(new DelayTime(0.7f));
			seq.Add(exitAnim);
			seq.Add(new DelayTime(0.4f));
			seq.Add(new CallFunc(() => 
			{
				Instance.AddScore(scoreToAdd);
				
				feedbackList.RemoveChild(feedbackText, true);
			}));
			
			feedbackText.RunAction(seq);
		
			totalCoinsAwarded += coinsToAward;
		}
		
		/// <summary>
		/// Shows points for a tile cleared by an effect and adds them after the animation: 100 for
		/// a plain letter, 250, 500 and 1000 for bronze, silver and gold, and 100 per step for
		/// multipliers (2x is 200). One of two art frames is picked at random; the popup starts at
		/// scale 0 and waits 0.2 s before bouncing in.
		/// </summary>
		public void DisplayScorePopup(LetterNodeType letterNodeType, Vector2i spawnPos)
		{
			int scoreToAdd = 0;
			SpriteTile scorePopUp = Utilities.TiledSpriteFromFile("Feedback.png", 5, 7);
			
			int randomIndex = Globals.random.Next(2);
			
			switch(letterNodeType)
			{
				case(LetterNodeType.kDefaultTile):
					scoreToAdd = 100;
					if(randomIndex == 0)
					{
						scorePopUp.TileIndex2D = new Vector2i(2, 3);
					}
					else
					{
						scorePopUp.TileIndex2D = new Vector2i(0, 6);
					}
					break;
				case(LetterNodeType.kBronzeBonus):
					scoreToAdd = 250;
					if(randomIndex == 0)
					{
						scorePopUp.TileIndex2D = new Vector2i(0, 2);
					}
					else
					{
						scorePopUp.TileIndex2D = new Vector2i(3, 6);
					}
					break;
				case(LetterNodeType.kSilverBonus):
					scoreToAdd = 500;
					if(randomIndex == 0)
					{
						scorePopUp.TileIndex2D = new Vector2i(3, 2);
					}
					else
					{
						scorePopUp.TileIndex2D = new Vector2i(1, 5);
					}
					break;
				case(LetterNodeType.kGoldBonus):
					scoreToAdd = 1000;
					if(randomIndex == 0)
					{
						scorePopUp.TileIndex2D = new Vector2i(0, 3);
					}
					else
					{
						scorePopUp.TileIndex2D = new Vector2i(1, 6);
					}
					break;
				case(LetterNodeType.kMultiplier2x):
					scoreToAdd = 200;
					if(randomIndex == 0)
					{
						scorePopUp.TileIndex2D = new Vector2i(4, 3);
					}
					else
					{
						scorePopUp.TileIndex2D = new Vector2i(2, 6);
					}
					break;
				case(LetterNodeType.kMultiplier3x):
					scoreToAdd = 300;
					if(randomIndex == 0)
					{
						scorePopUp.TileIndex2D = new Vector2i(1, 2);
					}
					else
					{
						scorePopUp.TileIndex2D = new Vector2i(4, 6);
					}
					break;
				case(LetterNodeType.kMultiplier4x):
					scoreToAdd = 400;
					if(randomIndex == 0)
					{
						scorePopUp.TileIndex2D = new Vector2i(2, 2);
					}
					else
					{
						scorePopUp.TileIndex2D = new Vector2i(0, 5);
					}
					break;
				case(LetterNodeType.kMultiplier5x):
					scoreToAdd = 500;
					if(randomIndex == 0)
					{
						scorePopUp.TileIndex2D = new Vector2i(3, 2);
					}
					else
					{
						scorePopUp.TileIndex2D = new Vector2i(1, 5);
					}
					break;
				case(LetterNodeType.kMultiplier6x):
					scoreToAdd = 600;
					if(randomIndex == 0)
					{
						scorePopUp.TileIndex2D = new Vector2i(4, 2);
					}
					else
					{
						scorePopUp.TileIndex2D = new Vector2i(2, 5);
					}
					break;
				case(LetterNodeType.kMultiplier7x):
					scoreToAdd = 700;
					if(randomIndex == 0)
					{
						scorePopUp.TileIndex2D = new Vector2i(0, 1);
					}
					else
					{
						scorePopUp.TileIndex2D = new Vector2i(3, 5);
					}
					break;
				case(LetterNodeType.kMultiplier8x):
					scoreToAdd = 800;
					if(randomIndex == 0)
					{
						scorePopUp.TileIndex2D = new Vector2i(1, 1);
					}
					else
					{
						scorePopUp.TileIndex2D = new Vector2i(4, 5);
					}
					break;
			}
		
			scorePopUp.CenterSprite();
			scorePopUp.Position = gameBoard[spawnPos.X, spawnPos.Y].position;
			scorePopUp.Scale = new Vector2(0.0f, 0.0f);
			
			feedbackList.AddChild(scorePopUp);
		
			ScaleTo scaleToA = new ScaleTo(new Vector2(1.1f, 1.1f), 0.3f);
			ScaleTo scaleToB = new ScaleTo(new Vector2(0.9f, 0.9f), 0.1f);
			ScaleTo scaleToC = new ScaleTo(new Vector2(1.0f, 1.0f), 0.2f);
		
			Sequence scaleBounce = new Sequence();
			scaleBounce.Add(new DelayTime(0.2f));
			scaleBounce.Add(scaleToA);
			scaleBounce.Add(scaleToB);
			scaleBounce.Add(scaleToC);
		
			MoveBy moveEntrance = new MoveBy(new Vector2(0, 50), 0.3f);
		
			CallFunc entranceAnim = new CallFunc(() => 
			{
				scorePopUp.RunAction(scaleBounce);
				scorePopUp.RunAction(moveEntrance);
			});
		
			CallFunc exitAnim = new CallFunc(() => 
			{
				scorePopUp.RunAction(new ScaleTo(new Vector2(0.0f, 0.0f), 0.4f));
				scorePopUp.RunAction(new MoveBy(new Vector2(0, 150), 0.4f));
			});
			
			Sequence seq = new Sequence();
			seq.Add(entranceAnim);
			seq.Add(new DelayTime(0.7f));
			seq.Add(exitAnim);
			seq.Add(new DelayTime(0.4f));
			seq.Add(new CallFunc(() => 
			{
				Instance.AddScore(scoreToAdd);
				
				feedbackList.RemoveChild(scorePopUp, true);
			}));
			
			scorePopUp.RunAction(seq);
		}
	
		/// <summary>
		/// In PassNPlay the amount goes to the player whose Turn state is active and is dropped
		/// when neither is.
		/// </summary>
		public void AddScore(int scoreToAdd)
		{
			if(chosenGameMode != GameMode.PassNPlay)
			{
				targetScore += scoreToAdd;
			}
			else
			{
				if(passNPlayState == PassNPlayState.player1Turn)
				{
					player1TargetScore += scoreToAdd;
				}
				else if(passNPlayState == PassNPlayState.player2Turn)
				{
					player2TargetScore += scoreToAdd;
				}
			}
		}
		
		/// <summary>
		/// Totals coins and points for bonus tiles in the word plus a length bonus (250, 500 or
		/// 1000 for 4, 5 or 6+ characters) and shows them in a praise popup. A 5-letter word
		/// through a bronze tile gives 200 coins and 250 + 500 = 750 points.
		/// </summary>
		public void CheckWhetherToPostFeedback()
		{
			bool displayBonusFeedback = false;
			int coinsToAward = 0;
			int scoreToAdd = 0;
			
			//Check if word contains a bonus or if word matches these requirements to reward a bonus (these bonuses are "found" in the game)
			for(int i = 0; i < currentWord.Count; i++)
			{
				Vector2i tempLetterPos = currentWord[i];
			
				LetterNodeType letterNodeType = gameBoard[tempLetterPos.X, tempLetterPos.Y].letterNodeType;
				
				switch(letterNodeType)
				{
					case(LetterNodeType.kBronzeBonus):
						displayBonusFeedback = true;
						coinsToAward += 200;
						scoreToAdd += 250;
						break;
					case(LetterNodeType.kSilverBonus):
						displayBonusFeedback = true;
						coinsToAward += 400;
						scoreToAdd += 500;
						break;
					case(LetterNodeType.kGoldBonus):
						displayBonusFeedback = true;
						coinsToAward += 800;
						scoreToAdd += 1000;
						break;
				}
			}
			
			if(newWord.Length == 4)
			{
				displayBonusFeedback = true;
				scoreToAdd += 250;
			}
			else if(newWord.Length == 5)
			{
				displayBonusFeedback = true;
				scoreToAdd += 500;
			}
			else if(newWord.Length >= 6)
			{
				displayBonusFeedback = true;
				scoreToAdd += 1000;
			}
			
			if(!displayBonusFeedback) 
			{
				return; 
			}
			
			//Prevent from popping up off screen
			Vector2i pos = currentWord[currentWord.Count / 2];
			Vector2 spawnPos = gameBoard[pos.X, pos.Y].position;
			
			if(spawnPos.X <= 50)
			{
				spawnPos.X += 25;
			}
			else if(spawnPos.X >= 270)
			{
				spawnPos.X -= 25;
			}
		
			//Random display feedback
			FeedbackType feedbackType = (FeedbackType)(Globals.random.Next(11) + 2);
			
			DisplayFeedback(feedbackType, scoreToAdd, coinsToAward, spawnPos);
		}
	
		/// <summary>
		/// A '?' in newWord marks a multiplier tile; call before CheckWordIsValid, which replaces
		/// it.
		/// </summary>
		public bool WordContainsMultiplier()
		{
			for(int i = 0; i < newWord.Length; i++)
			{
				if(newWord[i].Equals('?'))
				{
					return true;
				}
			}
			
			return false;
		}
	
		/// <summary>
		/// Clears one cell if used and shows its points; a bonus tile hit this way sets its chain
		/// flag and fires its own effect, so bonuses can set each other off.
		/// </summary>
		public void RemoveAdjacentTile(Vector2i pos)
		{
			if(gameBoard[pos.X, pos.Y].tileUsed)
			{
				LetterNodeType letterNodeType = gameBoard[pos.X, pos.Y].letterNodeType;
				gameBoard[pos.X, pos.Y].RemoveTile();
				DisplayScorePopup(letterNodeType, pos);
				
				if(letterNodeType == LetterNodeType.kBronzeBonus)
				{
					bonusesChained[0] = true;
					ApplyBonusEffect(LetterNodeType.kBronzeBonus, pos);
				}
				else if(letterNodeType == LetterNodeType.kSilverBonus)
				{
					bonusesChained[1] = true;
					ApplyBonusEffect(LetterNodeType.kSilverBonus, pos);
				}
				else if(letterNodeType == LetterNodeType.kGoldBonus)
				{
					bonusesChained[2] = true;
					ApplyBonusEffect(LetterNodeType.kGoldBonus, pos);
				}
				
				gameBoard[pos.X, pos.Y].RemoveTileEffect();
				particleEffectsManager.RemoveBonusTileEffect(gameBoard[pos.X, pos.Y].letterTile.Position);
			}
		}
		
		/// <summary>
		/// Four-way neighbours only, with up as Y + 1 because rows count upward; tiles in the
		/// current word are skipped since RemoveWord clears those itself.
		/// </summary>
		public void RemoveAdjacentTiles(Vector2i pos)
		{
			Vector2i left = new Vector2i(pos.X - 1, pos.Y);
			Vector2i up = new Vector2i(pos.X, pos.Y + 1);
			Vector2i right = new Vector2i(pos.X + 1, pos.Y);
			Vector2i down = new Vector2i(pos.X, pos.Y - 1);
		
			if(left.X >= 0 && !currentWord.Contains(left))
			{
				RemoveAdjacentTile(left);
			}
			if(up.Y <= 7 && !currentWord.Contains(up))
			{
				RemoveAdjacentTile(up);
			}
			if(right.X <= 7 && !currentWord.Contains(right))
			{
				RemoveAdjacentTile(right);
			}
			if(down.Y >= 0 && !currentWord.Contains(down))
			{
				RemoveAdjacentTile(down);
			}
		}
		
		/// <summary>
		/// Pauses drops and saves the countdown, then clears by type: bronze the four neighbours,
		/// silver the whole row plus the cells directly above and below, gold the neighbours of
		/// every tile in currentWord.
		/// </summary>
		public void ApplyBonusEffect(LetterNodeType bonusType, Vector2i bonusPos)
		{
			Unschedule(SpawnLetters);
			dropTimeLeftBeforeWordRemoved = timeBeforeNextLetterDrop;

			if(bonusType == LetterNodeType.kBronzeBonus)
			{
				RemoveAdjacentTiles(bonusPos);
			}
			
			if(bonusType == LetterNodeType.kSilverBonus)
			{
				for(int i = 0; i < 8; i++)
				{
					if(gameBoard[i, bonusPos.Y].tileUsed)
					{
						RemoveAdjacentTile(new Vector2i(i, bonusPos.Y));
					}
						
					if(i == bonusPos.X) 
					{
						if(bonusPos.Y + 1 <= 7)
						{
							RemoveAdjacentTile(new Vector2i(i, bonusPos.Y + 1));
						}
						
						if(bonusPos.Y - 1 >= 0)
						{
							RemoveAdjacentTile(new Vector2i(i, bonusPos.Y - 1));
						}
					}
				}
			}
			
			if(bonusType == LetterNodeType.kGoldBonus)
			{
				for(int i = 0; i < currentWord.Count; i++)
				{
					RemoveAdjacentTiles(currentWord[i]);
				}
			}
		}

		/// <summary>
		/// A new press. In AnythingGoes tiles accumulate one per tap anywhere on the board, with
		/// the reset button shown once a letter is chosen and submit only for a valid word of 3+
		/// characters. Otherwise the previous word is dropped and tracing starts at the touched
		/// tile.
		/// </summary>
		public void StartNewWord(Vector2 touchPos)
		{
			wordContainedMultiplier = false;
		
			if(gameState == GameState.AnythingGoes)
			{
				GetNearestLetter(touchPos);
			
				if(currentWord.Count >= 1 && currentWord.Count > lastWordLength) 
				{
					lastWordLength = currentWord.Count;
				
					CreateWord();
				
					if(newWord.Length >= 1)
					{
						DrawWordBox();
						InGameUI.Instance.ShowResetButton(true);
						InGameUI.Instance.ShowRedBackground(true);
					}
					else
					{
						InGameUI.Instance.ShowResetButton(false);
						InGameUI.Instance.ShowRedBackground(false);
					}
				
					if(CheckWordIsValid() && newWord.Length >= 3)
					{
						InGameUI.Instance.ShowSubmitButton(true);
						InGameUI.Instance.ShowGreenBackground(true);
					}
					else
					{
						InGameUI.Instance.ShowSubmitButton(false);
						InGameUI.Instance.ShowGreenBackground(false);
					}
				}
			}
			else 
			{
				currentWord.Clear();
				drawWord = false;
				currentWordIsValid = true;
			
				GetNearestLetter(touchPos);
			
				lastWordLength = currentWord.Count;
				
				if(currentWord.Count > 0)
				{
					CreateWord();
					DrawWordBox();
				}
			}
		}
		
		/// <summary>
		/// While dragging, recolours the word box only when a tile was added: green for a valid
		/// word of 3+ tiles, red otherwise.
		/// </summary>
		public void UpdateWord(Vector2 touchPos)
		{
			if(gameState == GameState.AnythingGoes)
			{
				return;
			}
		
			GetNearestLetter(touchPos);
			
			if(currentWord.Count > lastWordLength) 
			{
				CreateWord();
								
				if(CheckWordIsValid() && currentWord.Count >= 3)
				{
					InGameUI.Instance.ShowRedBackground(false);
					InGameUI.Instance.ShowGreenBackground(true);
				}
				else
				{
					InGameUI.Instance.ShowRedBackground(true);
					InGameUI.Instance.ShowGreenBackground(false);
				}
			}
			
			lastWordLength = currentWord.Count;
			
			DrawWordBox();
		}

		public void EndWord()
		{
			if(gameState == GameState.AnythingGoes)
			{
				return;
			}
			if(gameState == GameState.Intro)
			{
				return;
			}
			if(gameState == GameState.Paused)
			{
				return;
			}
			if(gameState == GameState.LifeLine)
			{
				return;
			}
			if(gameState == GameState.GameOver)
			{
				return;
			}
			
			CreateWord();
			
			InGameUI.Instance.ShowRedBackground(false);
			InGameUI.Instance.ShowGreenBackground(false);
		
			//Check whether is valid word, invalid = false
			if(newWord.Length < 3 || !currentWordIsValid)
			{
				for(int i = 0; i < currentWord.Count; i++)
				{
					Vector2i tempLetterPos = currentWord[i];
						
					if(gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.TileIndex2D.X <= 0)
					{
						gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.TileIndex2D.X = 29;
						gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.TileIndex2D.Y++;
					}
					else
					{
						gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.TileIndex2D.X--;
					}
				}
			
				if(newWord.Length > 1)
				{
					//Invalid Word sound
					soundManager.PlaySound("invalid-word.wav");
				}
				
				InGameUI.Instance.wordLabel.Text = "";
				
				return;
			}
					
			// Must be read before CheckWordIsValid replaces the '?' in newWord.
			wordContainedMultiplier = WordContainsMultiplier();
		
			if(CheckWordIsValid())
			{
				// A word of 4+ characters within 4 s of the last, with no hint or multiplier and
				// outside PassNPlay, raises the streak up to 8, the largest multiplier type
				// CreateNewLetterTile draws; anything else resets it to 1. With streak 2, a
				// 5-letter word 2.5 s later makes it 3.
				if(timeSinceLastWord <= 4.0f)
				{
					if(newWord.Length >= 4 && !wasAutoHintUsed && !wordContainedMultiplier && chosenGameMode != GameMode.PassNPlay)
					{
						if(currentWordStreak < 8)
						{
							currentWordStreak++;
						}
					} 
					else
					{
						currentWordStreak = 1;
					}
					
					timeSinceLastWord = 0.0f;
				}
				else
				{
					currentWordStreak = 1;
					timeSinceLastWord = 0.0f;
				}
				
				// newWord is now the resolved dictionary word, so a wildcard is recorded as real
				// letters.
				RemoveWord();
				wordsPlayedThisGame.Add(newWord.ToUpper());

				if(chosenGameMode == GameMode.PassNPlay)
				{
					if(passNPlayState == PassNPlayState.player1Turn)
					{
						wordsPlayedThisGameP1.Add(newWord.ToUpper());
					}
					else if(passNPlayState == PassNPlayState.player2Turn)
					{
						wordsPlayedThisGameP2.Add(newWord.ToUpper());
					}
				}
			}
			else
			{
				// A refused repeat gets the Already Used popup at the word's middle tile.
				if(wordsPlayedThisGame.Contains(newWord.ToUpper()) && !wordRepeatsAllowed)
				{
					Vector2i pos = currentWord[currentWord.Count / 2];
					Vector2 spawnPos = gameBoard[pos.X, pos.Y].position;
				
					if(spawnPos.X <= 50)
					{
						spawnPos.X += 25;
					}
					else if(spawnPos.X >= 270)
					{
						spawnPos.X -= 25;
					}
				
					DisplayFeedback(FeedbackType.kAlreadyUsed, 0, 0, spawnPos);
				}
			
				for(int i = 0; i < currentWord.Count; i++)
				{
					Vector2i tempLetterPos = currentWord[i];
				
					if(gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.TileIndex2D.X <= 0)
					{
						gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.TileIndex2D.X = 29;
						gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.TileIndex2D.Y++;
					}
					else
					{
						gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.TileIndex2D.X--;
					}
				}
				
				//Invalid Word sound
				soundManager.PlaySound("invalid-word.wav");
				
				InGameUI.Instance.wordLabel.Text = "";
			}
		}
		
		/// <summary>
		/// Marks a touch with a sprite that fades over 0.75 s and then removes itself.
		/// </summary>
		public void DrawTouchPos(Vector2 pos) 
		{
			SpriteTile touch = Utilities.SpriteFromFile("Touch.png");
			touch.CenterSprite();
			touch.Position = pos;
			
			AddChild(touch, 25);
			
			Sequence seq = new Sequence();
			seq.Add(new TintTo(new Vector4(1,1,1,0), 0.75f));
			seq.Add(new CallFunc(() => 
			{
				RemoveChild(touch, true);
			}));
			
			touch.RunAction(seq);
		}

		/// <summary>
		/// Turns the first touch into press, drag and release: a press starts a word only inside
		/// the foreground board area, a drag extends it, a release ends it.
		/// </summary>
		public void UpdateInput(float dt)
		{
			// While a PassNPlay turn is paused, touch state is not tracked either.
			if(chosenGameMode == GameMode.PassNPlay && passNPlayPauseStopTimer)
			{
				return;
			}

			WasTouch = IsTouch;
			IsTouch = AppMain.touchData.Count > 0;

			if(gameState != GameState.Intro && gameState != GameState.Paused && gameState != GameState.LifeLine && gameState != GameState.GameOver)
			{
				// Touch coordinates are doubled and Y flipped to give the -1 to 1, Y-up space that
				// NormalizedToWorld takes.
				Vector2 normalisedTouchPos = IsTouch ? new Vector2(AppMain.touchData[0].X * 2.0f, AppMain.touchData[0].Y * -2.0f) : new Vector2(0.0f, 0.0f);
				Vector2 touchPos = Camera.NormalizedToWorld(normalisedTouchPos);
			
				if(IsTouch && !WasTouch) {
					TouchStart = touchPos;
					
					// A press outside the board leaves wordStarted false, so its drag and release
					// are ignored.
					if(!foreground.IsWorldPointInsideContentLocalBounds(TouchStart)) {
						wordStarted = false;
						return;
					}
				
					StartNewWord(touchPos);
					
					wordStarted = true;
				}
				
				if(!wordStarted) {
					return;
				}
				
				if(IsTouch && WasTouch) {
					UpdateWord(touchPos);
				}
				
				if(!IsTouch && WasTouch) {
					EndWord();
					wordStarted = false;
				}
				
				lastTouchPos = touchPos;
			}
		}
	
		/// <summary>
		/// Picks a random word from Solve's results and loops an arrow along its tiles: turn toward
		/// each next tile, move there in 0.75 s, pause, vanish, return to the start and reappear.
		/// Solve's words span at least two tiles, which letters[1] needs.
		/// </summary>
		public void GiveAutoHint()
		{
			if(wordsFoundInGame.Count <= 0)
			{
				return;
			}
			
			WordNode hintWord = wordsFoundInGame[Globals.random.Next(wordsFoundInGame.Count)];
				
			// UsedAutoHintWord compares traced words against this path.
			autoHintWord.AddRange(hintWord.letters);
			
			Vector2i start = hintWord.letters[0];

			SpriteTile arrow = Utilities.SpriteFromFile("autohint.png");

			AddChild(arrow, 15);
			
			arrow.Name = "AutoHintArrow";
			
			Vector2i orig = hintWord.letters[0];
			Vector2i target = hintWord.letters[1];

			Vector2 point1 = gameBoard[target.X, target.Y].position;
			Vector2 point2 = gameBoard[orig.X, orig.Y].position;
			
			float angle = Utilities.FindAngle(point1, point2);
			float origAngle = angle;
			float radians = 0.0f;
			float rotationSpeed = 0.03183099f;

			// Degrees to radians (pi / 180); turn time is radians x 0.0318, so a half turn of pi
			// radians takes about 0.1 s.
			radians = 0.0174532924f * angle;

			arrow.Rotation = new Vector2(FMath.Cos(radians), FMath.Sin(radians));
			arrow.Position = gameBoard[start.X, start.Y].position;

			Sequence seqAuto = new Sequence();
			
			for(int i = 1; i < hintWord.letters.Count; i++)
			{
				orig = hintWord.letters[i-1];
				target = hintWord.letters[i];
				
				angle = Utilities.FindAngle(gameBoard[target.X, target.Y].position, gameBoard[orig.X, orig.Y].position);
				radians = 0.0174532924f * angle;
				float duration = FMath.Abs(radians * rotationSpeed);
				
				seqAuto.Add(new RotateTo(new Vector2(FMath.Cos(radians), FMath.Sin(radians)), duration));
				seqAuto.Add(new MoveTo(gameBoard[target.X, target.Y].position, 0.75f));				
			}
			
			seqAuto.Add(new DelayTime(0.4f));
			seqAuto.Add(new TintTo(new Vector4(1, 1, 1, 0), 0.01f));
			
			radians = 0.0174532924f * origAngle;
			seqAuto.Add(new RotateTo(new Vector2(FMath.Cos(radians), FMath.Sin(radians)), 0.2f));
			seqAuto.Add(new MoveTo(gameBoard[start.X, start.Y].position, 0.3f));
			seqAuto.Add(new TintTo(new Vector4(1, 1, 1, 1), 0.01f));
			
			// The loop runs until StopAutoHint removes the arrow.
			arrow.RunAction(new RepeatForever(){InnerAction = seqAuto});
				
			autoHintDisplayed = true;
		}
		
		public void StopAutoHint()
		{
			// The arrow is found by name, so only one hint arrow should exist at a time; clearing
			// autoHintWord makes UsedAutoHintWord false.
			var arrow = Children.Find(child => child.Name == "AutoHintArrow");
			
			if(arrow != null) 
			{
				RemoveChild(arrow, true);
			}
			
			autoHintWord.Clear();
			autoHintDisplayed = false;
		}

		/// <summary>
		/// Depth-first search from (x, y) over all eight neighbours along paths that never reuse a
		/// cell. checkedDict holds the path as 'x,y' keys and currWordPositions the matching cells;
		/// both are restored on return. Strings stop growing once over four characters, and those
		/// of 3 or 4 that GetMatches returns exactly go into wordsFoundInGame.
		/// </summary>
		public void check(int x, int y, string checking, Dictionary<string, bool> checkedDict, List<Vector2i> currWordPositions)
		{	
			if(!gameBoard[x, y].tileUsed) {
				return;
			}
			
			string currLetter = gameBoard[x, y].letter.ToLower();
		
			// '?' tiles break paths, and a cell already on the path is skipped.
			if(	currLetter == null 					||
			   	currLetter == "?" 					||
			   	checkedDict.ContainsKey("" + x + ","+ y) ||
			   	checking.Length > 4) {
		
				return;
			}
		
			checkedDict.Add("" + x + "," + y, true);
			checking += currLetter;
			
			currWordPositions.Add(new Vector2i(x, y));
			
			// When the trie's Find rejects the string, this branch is abandoned and the cell taken
			// back off the path.
			if(!Globals.trieList.Find(checking)) 
			{
				checkedDict.Remove("" + x + "," + y);
				currWordPositions.RemoveAt(currWordPositions.Count - 1);
				
				return;
			}
		
			List<string> matches = Globals.trieList.GetMatches(checking);
							
			bool isMatch = false;
			
			if(matches.Count > 0) 
			{
				foreach(string match in matches)
				{
					if(match.Equals(checking)) 
					{
						isMatch = true;
					}
				}
			}
			
			if(checking.Length >= 3 && checking.Length <= 4)
			{
				if(isMatch)
				{
					WordNode newWordNode = new WordNode();
					newWordNode.word = checking;
					newWordNode.letters.AddRange(currWordPositions);
					
					wordsFoundInGame.Add(newWordNode);
				}
			}

			// Neighbour window clamped to rows and columns 0 to 7; the cell itself falls inside it
			// but is skipped as already on the path.
			int yMin = y-1;
			if(yMin < 0) {
				yMin = 0;
			}
			int yMax = y+1;
			if(yMax > 7) {
				yMax = 7;
			}
			int xMin = x-1;
			if(xMin < 0) {
				xMin = 0;
			}
			int xMax = x+1;
			if(xMax>7) {
				xMax = 7;
			}
		
			for(int i = yMin; i <= yMax; i++) {
				for(int j = xMin; j <= xMax; j++) {
					check(j, i, checking, checkedDict, currWordPositions);
				}
			}
			
			checkedDict.Remove("" + x + "," + y);
			currWordPositions.RemoveAt(currWordPositions.Count - 1);
		}
	
		/// <summary>
		/// Rebuilds wordsFoundInGame from every used cell; outside Wordsearch, finding no 3 or 4
		/// character word pauses drops and spawns a new wave.
		/// </summary>
		public void Solve()
		{
			Dictionary<string, bool> checkedDict = new Dictionary<string, bool>();
			string word = "";
			List<Vector2i> currWordPositions = new List<Vector2i>();
			wordsFoundInGame.Clear();
			
			for(int tempX = 0; tempX < 8; tempX++)
			{
				for(int tempY = 0; tempY < 8; tempY++)
				{
					if(gameBoard[tempX, tempY].tileUsed)
					{
						check(tempX, tempY, word, checkedDict, currWordPositions);
					}
				}
			}
		
			if(wordsFoundInGame.Count <= 0 && chosenGameMode != GameMode.Wordsearch)
			{
				//No words found
				Unschedule(SpawnLetters);
				dropTimeLeftBeforeWordRemoved = timeBeforeNextLetterDrop;
				SpawnNewWaveOfLetters();
			}
			
			checkedDict.Clear();
			currWordPositions.Clear();
		}
     
		/// <summary>
		/// Steps back the selection frame of each chosen tile and empties the word, staying in
		/// AnythingGoes.
		/// </summary>
		public void ResetAnythingGoesWord()
		{
			soundManager.PlaySound("button-click.wav");
			
			for(int i = 0; i < currentWord.Count; i++)
			{
				Vector2i tempLetterPos = currentWord[i];
						
				if(gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.TileIndex2D.X <= 0)
				{
					gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.TileIndex2D.X = 29;
					gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.TileIndex2D.Y++;
				}
				else
				{
					gameBoard[tempLetterPos.X, tempLetterPos.Y].letterTile.TileIndex2D.X--;
				}
			}
			currentWord.Clear();
			drawWord = false;
			lastWordLength = 0;
			currentWordIsValid = true;
		}

		/// <summary>
		/// Leaves AnythingGoes and scores the word through RemoveWord with the streak reset; the
		/// countdown is set to 1 s so drops resume a second after the board settles. Validity is
		/// not checked here; StartNewWord shows the submit button only for a valid word.
		/// </summary>
		public void SubmitAnythingGoesWord()
		{
			soundManager.PlaySound("button-click.wav");
			
			InGameUI.Instance.EnableWeapons(true);
			
			timeSinceLastWord = 0.0f;
			currentWordStreak = 0;
			
			gameState = GameState.InGame;
		
			dropTimeLeftBeforeWordRemoved = 1.0f;
		
			RemoveWord();
			wordsPlayedThisGame.Add(newWord.ToUpper());
		}
		
		public void DrawWordBox()
		{
			InGameUI.Instance.wordLabel.Text = newWord.ToUpper();
		}
		
		/// <summary>
		/// Enters AnythingGoes: clocks stop because UpdateTimer skips this state, drops are
		/// unscheduled and power-ups disabled until SubmitAnythingGoesWord.
		/// </summary>
		public void AnythingGoesBtnPressed()
		{
			soundManager.PlaySound("button-click.wav");
			
			if(autoHintsEnabled && autoHintDisplayed)
			{
				StopAutoHint();
			}
			
			gameState = GameState.AnythingGoes;
			
			InGameUI.Instance.EnableWeapons(false);
			
			currentWord.Clear();
			drawWord = false;
			currentWordIsValid = true;
			lastWordLength = 0;
			
			submittedWord.Text = "";
			
			Unschedule(SpawnLetters);
		}
		
		/// <summary>
		/// Drops one random vowel onto each column with the intro stagger, then rescans; a full
		/// column sends SpawnLetter into its game-over branch here too.
		/// </summary>
		public void VowelBlastBtnPressed()
		{
			soundManager.PlaySound("button-click.wav");
			
			delayTime = 0.0f;

			for(int i = 0; i < 8; i++) 
			{
				SpawnLetter(i, false, true, true);
				delayTime += 0.05f;
			}
		
			delayTime = 0.0f;
		
			RunAction(new CallFunc(Solve));
		}
		
		/// <summary>
		/// Second half of a shuffle, run once after the squash: each plain tile gets a new sprite
		/// for its new letter at zero width, widened over 0.25 s, then the board is rescanned.
		/// </summary>
		public void ShuffleLetters(float dt)
		{
			Unschedule(ShuffleLetters);
		
			for(int x = 0; x < 8; x++)
			{
				for(int y = 0; y < 8; y++)
				{
					if(gameBoard[x, y].tileUsed && gameBoard[x, y].letterNodeType == LetterNodeType.kDefaultTile)
					{
						Vector2 tempPos = gameBoard[x, y].letterTile.Position;
						
						tiles.RemoveChild(gameBoard[x, y].letterTile, true);
						
						SpriteTile newTile = CreateNewLetterTile(gameBoard[x, y].letter, gameBoard[x, y].letterNodeType);
						newTile.CenterSprite();
						
						gameBoard[x, y].letterTile = newTile;
						gameBoard[x, y].letterTile.Position = tempPos;
						
						gameBoard[x, y].letterTile.Scale = new Vector2(0.0f, 1.0f);
						
						float distance = Utilities.GetDistanceBetweenPoints(gameBoard[x, y].letterTile.Position, gameBoard[x, y].position);
						
						float duration = distance/325;
						
						MoveTo move = new MoveTo(gameBoard[x, y].position, duration);
						ScaleTo scale = new ScaleTo(new Vector2(1.0f, 1.0f), 0.25f);
					
						gameBoard[x, y].letterTile.RunAction(move);
						gameBoard[x, y].letterTile.RunAction(scale);
					
						tiles.AddChild(gameBoard[x, y].letterTile);
					}
				}
			}
			
			RunAction(new CallFunc(Solve));
		}

		/// <summary>
		/// Permutes the letters of plain tiles among the same cells; special tiles stay where they
		/// are.
		/// </summary>
		public void ShuffleBtnPressed()
		{
			soundManager.PlaySound("button-click.wav");
			
			if(autoHintsEnabled && autoHintDisplayed)
			{
				StopAutoHint();
				// autoHintDisplayed stays true after removing the arrow so UpdateTimer starts no
				// other hint before the delayed GiveAutoHint below.
				autoHintDisplayed = true;
				
				Sequence seqAutoHint = new Sequence();
				seqAutoHint.Add(new DelayTime(1.0f));
				seqAutoHint.Add(new CallFunc(GiveAutoHint));
				
				RunAction(seqAutoHint);
			}
			
			List<string> usedLetters = new List<string>();
		
			for(int x = 0; x < 8; x++)
			{
				for(int y = 0; y < 8; y++)
				{
					if(gameBoard[x, y].tileUsed && gameBoard[x, y].letterNodeType == LetterNodeType.kDefaultTile)
					{
						usedLetters.Add(gameBoard[x, y].letter);
					}
				}
			}
			
			float lastDuration = 0.0f;
			
			for(int x = 0; x < 8; x++)
			{
				for(int y = 0; y < 8; y++)
				{
					if(gameBoard[x, y].tileUsed && gameBoard[x, y].letterNodeType == LetterNodeType.kDefaultTile)
					{
						// Drawing without replacement gives each plain tile one collected letter,
						// each used once.
						int randomIndex = Globals.random.Next(usedLetters.Count);
						string tempLetter = usedLetters[randomIndex];
						usedLetters.RemoveAt(randomIndex);
						
						gameBoard[x, y].letter = tempLetter;
											
						float distance = Utilities.GetDistanceBetweenPoints(gameBoard[x, y].letterTile.Position, gameBoard[x, y].position);
					
						lastDuration = distance/325;
						
						MoveTo move = new MoveTo(gameBoard[x, y].position, lastDuration);
						ScaleTo scale = new ScaleTo(new Vector2(0.0f, 1.0f), 0.25f);
					
						gameBoard[x, y].letterTile.RunAction(move);
						gameBoard[x, y].letterTile.RunAction(scale);
					}
				}
			}
			
			// ShuffleLetters waits for the 0.25 s squash plus the last tile's move time.
			ScheduleInterval(ShuffleLetters, 0.25f + lastDuration);
		}
		
		/// <summary>
		/// Clears the bottom row with drops paused and the countdown saved; UpdateLetterGrid
		/// settles the board 0.5 s later.
		/// </summary>
		public void LineClearBtnPressed()
		{
			soundManager.PlaySound("button-click.wav");
			if(autoHintsEnabled && autoHintDisplayed)
			{
				StopAutoHint();
				autoHintDisplayed = true;
				
				Sequence seqAutoHint = new Sequence();
				seqAutoHint.Add(new DelayTime(1.0f));
				seqAutoHint.Add(new CallFunc(GiveAutoHint));
				
				RunAction(seqAutoHint);
			}
			
			Unschedule(SpawnLetters);
			dropTimeLeftBeforeWordRemoved = timeBeforeNextLetterDrop;
		
			for(int i = 0; i < 8; i++)
			{
				if(gameBoard[i, 0].tileUsed)
				{
					gameBoard[i, 0].RemoveTile();
					particleEffectsManager.RemoveBonusTileEffect(gameBoard[i, 0].letterTile.Position);
				}
			}
			
			ScheduleInterval(UpdateLetterGrid, 0.5f);
		}
		
		/// <summary>
		/// Stops drops and clocks for 30 s under a translucent overlay that EndFreeze finds by
		/// name.
		/// </summary>
		public void FreezeBtnPressed()
		{
			soundManager.PlaySound("button-click.wav");
			SpriteTile freeze = Utilities.SpriteFromFile("freeze.png");
			AddChild(freeze, 10);
			
			freeze.Name = "FrozenOverlay";
		
			freeze.Position = foreground.Position;
			freeze.Color = new Vector4(1, 1, 1, 0.75f);
		
			gameState = GameState.Frozen;
		
			Unschedule(SpawnLetters);
			
			ScheduleInterval(EndFreeze, 30.0f);
		}

		/// <summary>
		/// Ends a freeze from its timer or from SpawnNewWaveOfLetters; drops restart one second
		/// later.
		/// </summary>
		public void EndFreeze(float dt)
		{
			Unschedule(EndFreeze);
		
			var freeze = Children.Find(child => child.Name == "FrozenOverlay");
			
			if(freeze != null) 
			{
				RemoveChild(freeze, true);
			}

			gameState = GameState.InGame;
		
			timeBeforeNextLetterDrop = 1.0f;
		
			ScheduleInterval(SpawnLetters, timeBeforeNextLetterDrop);
		}
	}
}
