/*
 * Holds process-wide shared state and the enums used across the game. The static fields are shared
 * singletons and settings: the random generator, tile size, starting coin and bonus amounts, the
 * settings, achievements and notification objects, and the word list and trie that Loading fills.
 * Static initialisers create these objects the first time Globals is used. The string arrays and
 * rand2 are instance fields, so they are only reachable through a Globals object created with new.
 */
using System.Collections.Generic;
using Sce.PlayStation.HighLevel.UI;

namespace Underline
{
	public class Globals
	{	
		/// <summary>
		/// One generator shared by every caller, so all random values come from a single seeded
		/// sequence.
		/// </summary>
		public static System.Random random = new System.Random();
		
		public static int c_tileSize = 77;		
		
		// initially nothing is unlocked
		public static int initialCoinAmount = 120;
		public static int initialBonusAmount = 0;
		
		/// <summary>
		/// Created once per process; GameOverP2P reads SfxVolume from it and calls Save on it.
		/// </summary>
		public static GameSettings gameSettings = new GameSettings();
		public static AchievementsData achievements = new AchievementsData();
		public static NotificationSystem notificationSystem = new NotificationSystem();
		
		// dictionary, filled by Loading
		public static List<string> wordList = new List<string>();
		/// <summary>
		/// Starts empty and stays empty until Loading fills it, so word lookups made before then
		/// find nothing.
		/// </summary>
		public static Trie trieList = new Trie();
		
		
		// IAP
		public static string saveDataFileName = "UnderlineSaveData";		
		public static int numberOfCoinsIAP = 20;
		public static int numberOfBonusIAP = 5;
		public static bool isUnlimited = false;
		
		
		public static bool didInit = false;
		
		/// <summary>
		/// Unlike random, this generator and the arrays below belong to each Globals instance, and
		/// each new Globals gets its own copies.
		/// </summary>
		public System.Random rand2 = new System.Random();
		
		public string[] openingVowels = {"Ai", "Ao", "Eu", "Ie", "Oa", "Oi", "Ou", "Ue", "Ui"};
		public string[] closingVowels = {"ie", "io", "io", "io"};
		public string[] middleVowels = {"eU", "oA", "oai", "oua"}; 
		public string[] endingWords = {"EY", "OH"}; 
		public string[] Names = {"Kia-Lynn", "Jasiah", "Jaleen","Aarushi", "Aaban", "Aayansh", "Ayyam","Ana", "Eleanor", "Sarah", "Audrey", "Evelyn", "Maria", "Ashley", "Sophie", "Lily", "Grace", "Ellie", "Violet", "Ava","Sai","Prasanna", "Jazmin", "Alisa", "Kimberly", "Joy", "Marcus", "Nataveetus","Ananda","Darrien","laith","Yan","Pal","Jakub","Miinus","James", "Ethan", "Lewis", "Oliver", "Lucas", "Brandon", "Bob", "Nelson", "Fred", "Harrison", "Callum", "Jake", "Noah", "Nathan", "Alex", "Jacob", "Cameron", "Tom", "Ben", "Charlie", "Connor", "David", "Lucas", "Steve"};
		
		public static bool showDialogs = true;
		
		/// <summary>
		/// Both start at Classic and are separate fields, so changing one leaves the other
		/// unchanged.
		/// </summary>
		public static GameMode currentGameMode = GameMode.Classic;
		public static GameMode selectedGameMode = GameMode.Classic;
		
		public static int SWITCH;
		
		/// <summary>
		/// A const is compiled into every place that uses it, so callers built against an older
		/// value keep that value until rebuilt.
		/// </summary>
		public const uint TEXTSIZE = 35;
	}
	
	public enum UILanguage
	{
		English,
	}
	public enum ShopItemType
	{
		Coins, 
		Bonus
	}
	
	/// <summary>
	/// Values follow declaration order from 0, so inserting a member shifts the numeric value of
	/// every member after it.
	/// </summary>
	public enum GameState
	{
		MainMenu,
		Paused,
		Intro,
		InGame,
		NewWave,
		Frozen,
		AnythingGoes,
		LifeLine,
		GameOver
	}
	
	
	public enum GameMode
	{
		Classic,
		TimeAttack,
		Wordsearch,
		PassNPlay,
	}
	
	public enum IAPType
	{
		Coins,
		Lifeline
	}
	
	public enum FeedbackType
	{
		kNoFeedback,
		kNewWave,
		
		kGoodOneW, 
		kExcellentW, 
		kFantasticW, 
		
		kIncredibleW, 
		kBrilliantW, 
		kAwesomeW,  
		
		kGoodOneB, 
		kExcellentB, 
		kFantasticB, 
		
		kIncredibleB, 
		kBrilliantB, 
		kAwesomeB,  
		
		kAlreadyUsed,
		kGameOver,
		kTimesUp
	}
	
	/// <summary>
	/// kDefaultTile is 0, and kMultiplier2x through kMultiplier8x take the values 1 through 7, each
	/// one less than the factor in its name.
	/// </summary>
	public enum LetterNodeType
	{
		kDefaultTile,
		kMultiplier2x, 
		kMultiplier3x, 
		kMultiplier4x,
		kMultiplier5x, 
		kMultiplier6x, 
		kMultiplier7x,
		kMultiplier8x, 
		kBronzeBonus,
		kSilverBonus,
		kGoldBonus
	}
	
	public enum LoadingState
	{
		LoadingTextures,
		LoadingAnimations,
		LoadingWords
	}
	
	public enum BonusType
	{
		kAnythingGoes,
		kFreeze,
		kLineClear,
		kHeadStart,
		kShuffle,
		kVowelBlast,
		kNone
	}
	
	
	//Achievement IDs
	public enum AchievementIDs
	{
		k1000Words,
		k10000Words,
		k100000Words,
		k4LetterWord,
		k5LetterWord,
		k6LetterWord,
		kAZAchievement,
		kUnderlineAchievement,
		kAlbinoPixelAchievement,
		kCreate8Words,
		kCreate14Words,
		kCreate20Words,
		kEarn2xMultiplier,
		kEarn3xMultiplier,
		kEarn4xMultiplier,
		kAverage8Words,
		kAverage10Words,
		kAverage12Words,
		k100GamesPlayed,
		kEarn5GoldTiles,
		kScoreOver100k,
		kScoreOver25kNoAutoHint,
		kOver100WordsSingleWordMode,
		k50WordsWordsearchMode,
		kBonusChain,
		kOver4MinsTimeAttack,
		kPlayedWordsStartingWithEveryLetter
	}
	
}
