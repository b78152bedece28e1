/*
 * Keeps the player's options, bonus picks, coin and lifeline counts, three high score tables and a
 * first-play flag, and stores them as one XML file under /Documents. The constructor sets
 * defaults, Load overwrites whichever fields the file holds, and Save writes every field back.
 * Save writes a temporary file, deletes the main file and renames the temporary one into place.
 * Load treats a lone Temp.xml as the state left between those last two steps. When neither file
 * exists, Load restores defaults and calls Save, so the next Load finds a file.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;

namespace Underline
{
	public class GameSettings
	{
		#region Private variables and constants
		
		private bool autoHintEnabled;
		
		private bool wordRepeatsAllowed;
		
		private float sfxVolume;
		
		private float musicVolume;
		
		/// <summary>
		/// Three bonus slots. Save reads indices 0 to 2, so any array assigned through BonusTypes
		/// needs at least three entries.
		/// </summary>
		private BonusType[] bonusTypes;
		
		private int coinsTotal;
		
		private int lifelines;
		
		private int lifelineUnlockTotal;
		
		/// <summary>
		/// Ten zeroed slots from the constructor. Save reads indices 0 to 8 and Load writes them,
		/// so any array assigned to a highscore property needs at least nine entries; the same
		/// holds for the two tables below.
		/// </summary>
		private int[] highscoresClassic;
		
		private int[] highscoresTimeAttack;
		
		private int[] highscoresWordsearch;
		
		private bool firstPlay;
		#endregion
		#region Class Public data accessors
		
		public bool AutoHintEnabled
		{
			get
			{
				return autoHintEnabled;
			}

			set
			{
				autoHintEnabled = value;
			}
		}
	
		public bool WordRepeatsAllowed
		{
			get
			{
				return wordRepeatsAllowed;
			}

			set
			{
				wordRepeatsAllowed = value;
			}
		}
	
		public float SfxVolume
		{
			get
			{
				return sfxVolume;
			}

			set
			{
				sfxVolume = value;
			}
		}
	
		public float MusicVolume
		{
			get
			{
				return musicVolume;
			}

			set
			{
				musicVolume = value;
			}
		}
	
		/// <summary>
		/// The getter returns the array itself, not a copy, so a caller that changes an element
		/// changes the stored settings directly.
		/// </summary>
		public BonusType[] BonusTypes
		{
			get
			{
				return bonusTypes;
			}

			set
			{
				bonusTypes = value;
			}
		}
	
		public int CoinsTotal
		{
			get
			{
				return coinsTotal;
			}

			set
			{
				coinsTotal = value;
			}
		}
	
		public int Lifelines
		{
			get
			{
				return lifelines;
			}

			set
			{
				lifelines = value;
			}
		}
		
		public int LifelineUnlockTotal
		{
			get
			{
				return lifelineUnlockTotal;
			}

			set
			{
				lifelineUnlockTotal = value;
			}
		}
	
		public int[] HighscoresClassic
		{
			get
			{
				return highscoresClassic;
			}

			set
			{
				highscoresClassic = value;
			}
		}
	
		public int[] HighscoresTimeAttack
		{
			get
			{
				return highscoresTimeAttack;
			}

			set
			{
				highscoresTimeAttack = value;
			}
		}
	
		public int[] HighscoresWordsearch
		{
			get
			{
				return highscoresWordsearch;
			}

			set
			{
				highscoresWordsearch = value;
			}
		}
	
		public bool FirstPlay
		{
			get
			{
				return firstPlay;
			}

			set
			{
				firstPlay = value;
			}
		}
		#endregion
		
		/// <summary>
		/// These defaults are repeated in the fallback branch of Load, so a change to one default
		/// must be made in both places.
		/// </summary>
		public GameSettings()
		{
			// Default settings
			AutoHintEnabled = true;
			WordRepeatsAllowed = true;
			MusicVolume = 0.7f;
			SfxVolume = 1.0f;
			// Each of the three slots starts as kNone.
			BonusTypes = new BonusType[] { BonusType.kNone, BonusType.kNone, BonusType.kNone };
			CoinsTotal = 40000;
			Lifelines = 5;
			LifelineUnlockTotal = 0;
			HighscoresClassic = new int[10];
			HighscoresTimeAttack = new int[10];
			HighscoresWordsearch = new int[10];
			FirstPlay = true;
		}
		
		/// <summary>
		/// Load settings from xml
		/// </summary>
		public void Load()
		{
			// Fields are matched by element name. A missing element leaves its field at the
			// current value and unknown elements are ignored. A value that fails to parse throws
			// out of Load once the finally block has closed the readers.
			if(File.Exists("/Documents/GameSettings.xml"))
			{
				// Initialize BonusType array
				Globals.gameSettings.BonusTypes = new BonusType[3];
				
				StreamReader gameSettingsReader = new StreamReader("/Documents/GameSettings.xml");
				XmlTextReader gameSettingsXmlReader = new XmlTextReader(gameSettingsReader);
				// With a null resolver, the reader does not fetch any external DTD or entity that
				// the file refers to.
				gameSettingsXmlReader.XmlResolver = null;
				
				try
				{
				// ReadElementContentAsString already moves the reader past the end tag, and Read
				// then steps once more. This lands on the next element only because whitespace
				// sits between elements, which the indented output of Save provides.
				while(gameSettingsXmlReader.Read())	// Read the game settings and highscores
				{
					if (gameSettingsXmlReader.NodeType == XmlNodeType.Element)
					{
						// Container elements such as BonusTypes and HighscoresClassic match no
						// case, so the loop reads on into their children.
						switch (gameSettingsXmlReader.Name)
						{
							case "AutoHintsEnabled":
								// bool.Parse accepts the True or False text that Save produces
								// with ToString.
								AutoHintEnabled = bool.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "WordRepeatsAllowed":
								WordRepeatsAllowed = bool.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "MusicVolume":
								// float.Parse and the ToString call in Save both use the current
								// culture. The value round-trips only while that culture stays the
								// same; for example 0.7 may be written as 0,7 and is read back
								// correctly in that same locale.
								MusicVolume = float.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "SfxVolume":
								SfxVolume = float.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "Bonus1":
								// Enum.Parse turns the enum name written by Save back into a
								// BonusType; a name that isn't defined throws.
								BonusTypes[0] = (BonusType)Enum.Parse(typeof(BonusType), gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "Bonus2":
								BonusTypes[1] = (BonusType)Enum.Parse(typeof(BonusType), gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "Bonus3":
								BonusTypes[2] = (BonusType)Enum.Parse(typeof(BonusType), gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "CoinsTotal":
								CoinsTotal = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "Lifelines":
								Lifelines = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "LifelineUnlockTotal":
								LifelineUnlockTotal = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "ClassicScore1":
								// ClassicScore1 to ClassicScore9 map to indices 0 to 8; the time
								// attack and wordsearch scores below use the same numbering.
								HighscoresClassic[0] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "ClassicScore2":
								HighscoresClassic[1] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "ClassicScore3":
								HighscoresClassic[2] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "ClassicScore4":
								HighscoresClassic[3] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "ClassicScore5":
								HighscoresClassic[4] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "ClassicScore6":
								HighscoresClassic[5] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "ClassicScore7":
								HighscoresClassic[6] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "ClassicScore8":
								HighscoresClassic[7] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "ClassicScore9":
								HighscoresClassic[8] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "TimeAttackScore1":
								HighscoresTimeAttack[0] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "TimeAttackScore2":
								HighscoresTimeAttack[1] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "TimeAttackScore3":
								HighscoresTimeAttack[2] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "TimeAttackScore4":
								HighscoresTimeAttack[3] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "TimeAttackScore5":
								HighscoresTimeAttack[4] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "TimeAttackScore6":
								HighscoresTimeAttack[5] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "TimeAttackScore7":
								HighscoresTimeAttack[6] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "TimeAttackScore8":
								HighscoresTimeAttack[7] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "TimeAttackScore9":
								HighscoresTimeAttack[8] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "WordsearchScore1":
								HighscoresWordsearch[0] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "WordsearchScore2":
								HighscoresWordsearch[1] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "WordsearchScore3":
								HighscoresWordsearch[2] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "WordsearchScore4":
								HighscoresWordsearch[3] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "WordsearchScore5":
								HighscoresWordsearch[4] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "WordsearchScore6":
								HighscoresWordsearch[5] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "WordsearchScore7":
								HighscoresWordsearch[6] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "WordsearchScore8":
								HighscoresWordsearch[7] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "WordsearchScore9":
								HighscoresWordsearch[8] = int.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
							case "FirstPlay":
								FirstPlay = bool.Parse(gameSettingsXmlReader.ReadElementContentAsString());
								break;
						}
					}
				}
				}
				finally
				{
				// Closing in finally releases the file even when a parse throws, so a later Save
				// can delete and replace it.
				gameSettingsXmlReader.Close();
				gameSettingsReader.Close();
				gameSettingsReader.Dispose();	
				}
			}
			else
			{
				// A Temp.xml with no GameSettings.xml means a Save wrote the new data but stopped
				// before its rename. Promoting the file keeps that newest data.
				if (File.Exists("/Documents/Temp.xml"))
				{
					File.Move("/Documents/Temp.xml", "/Documents/GameSettings.xml");
					Load();	// Recursion! If this doesn't work it's crash city
				}
				else
				{
					// Default settings
					AutoHintEnabled = true;
					WordRepeatsAllowed = true;
					MusicVolume = 0.7f;
					SfxVolume = 1.0f;
					BonusTypes = new BonusType[] { BonusType.kNone, BonusType.kNone, BonusType.kNone };
					CoinsTotal = 40000;
					Lifelines = 5;
					LifelineUnlockTotal = 0;
					HighscoresClassic = new int[10];
					HighscoresTimeAttack = new int[10];
					HighscoresWordsearch = new int[10];
					FirstPlay = true;
					
					// Saving at once creates GameSettings.xml, so the next Load reads that file
					// instead of resetting again.
					Save();
				}
			}
		}
		
		/// <summary>
		/// Save settings to xml
		/// </summary>
		public void Save()
		{
	       	// Any exception while building, writing or moving the file ends up here. Save then
	       	// returns normally and the in-memory fields stay as they were.
	       	try
			{
				// Write to file
		        var xmlsettings = new XmlWriterSettings();
		        // Indentation places whitespace between elements, which the read loop in Load
		        // needs so that it does not step past an element.
		        xmlsettings.Indent = true;
		        // The whole document is built in memory first, so the disk is touched only after
		        // the XML is complete.
		        var stringBuilder = new StringBuilder();
		        using(XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, xmlsettings))
		        {
		            xmlWriter.WriteStartDocument();
		            xmlWriter.WriteStartElement("GameSettings");
					
					xmlWriter.WriteElementString("AutoHintsEnabled", AutoHintEnabled.ToString());
					xmlWriter.WriteElementString("WordRepeatsAllowed", WordRepeatsAllowed.ToString());
					xmlWriter.WriteElementString("MusicVolume", MusicVolume.ToString());
					xmlWriter.WriteElementString("SfxVolume", SfxVolume.ToString());
		            
					// Bonus and score values are nested in group elements. Load ignores the group
					// names and matches only the inner element names.
					xmlWriter.WriteStartElement("BonusTypes");
						xmlWriter.WriteElementString("Bonus1", BonusTypes[0].ToString());
						xmlWriter.WriteElementString("Bonus2", BonusTypes[1].ToString());
						xmlWriter.WriteElementString("Bonus3", BonusTypes[2].ToString());
					xmlWriter.WriteEndElement();
					
					xmlWriter.WriteStartElement("HighscoresClassic");
						xmlWriter.WriteElementString("ClassicScore1", HighscoresClassic[0].ToString());
						xmlWriter.WriteElementString("ClassicScore2", HighscoresClassic[1].ToString());
						xmlWriter.WriteElementString("ClassicScore3", HighscoresClassic[2].ToString());
						xmlWriter.WriteElementString("ClassicScore4", HighscoresClassic[3].ToString());
						xmlWriter.WriteElementString("ClassicScore5", HighscoresClassic[4].ToString());
						xmlWriter.WriteElementString("ClassicScore6", HighscoresClassic[5].ToString());
						xmlWriter.WriteElementString("ClassicScore7", HighscoresClassic[6].ToString());
						xmlWriter.WriteElementString("ClassicScore8", HighscoresClassic[7].ToString());
						xmlWriter.WriteElementString("ClassicScore9", HighscoresClassic[8].ToString());
					xmlWriter.WriteEndElement();

					xmlWriter.WriteStartElement("HighscoresTimeAttack");
						xmlWriter.WriteElementString("TimeAttackScore1", HighscoresTimeAttack[0].ToString());
						xmlWriter.WriteElementString("TimeAttackScore2", HighscoresTimeAttack[1].ToString());
						xmlWriter.WriteElementString("TimeAttackScore3", HighscoresTimeAttack[2].ToString());
						xmlWriter.WriteElementString("TimeAttackScore4", HighscoresTimeAttack[3].ToString());
						xmlWriter.WriteElementString("TimeAttackScore5", HighscoresTimeAttack[4].ToString());
						xmlWriter.WriteElementString("TimeAttackScore6", HighscoresTimeAttack[5].ToString());
						xmlWriter.WriteElementString("TimeAttackScore7", HighscoresTimeAttack[6].ToString());
						xmlWriter.WriteElementString("TimeAttackScore8", HighscoresTimeAttack[7].ToString());
						xmlWriter.WriteElementString("TimeAttackScore9", HighscoresTimeAttack[8].ToString());
					xmlWriter.WriteEndElement();

					xmlWriter.WriteStartElement("HighscoresWordsearch");
						xmlWriter.WriteElementString("WordsearchScore1", HighscoresWordsearch[0].ToString());
						xmlWriter.WriteElementString("WordsearchScore2", HighscoresWordsearch[1].ToString());
						xmlWriter.WriteElementString("WordsearchScore3", HighscoresWordsearch[2].ToString());
						xmlWriter.WriteElementString("WordsearchScore4", HighscoresWordsearch[3].ToString());
						xmlWriter.WriteElementString("WordsearchScore5", HighscoresWordsearch[4].ToString());
						xmlWriter.WriteElementString("WordsearchScore6", HighscoresWordsearch[5].ToString());
						xmlWriter.WriteElementString("WordsearchScore7", HighscoresWordsearch[6].ToString());
						xmlWriter.WriteElementString("WordsearchScore8", HighscoresWordsearch[7].ToString());
						xmlWriter.WriteElementString("WordsearchScore9", HighscoresWordsearch[8].ToString());
					xmlWriter.WriteEndElement();
					
					// These four values sit at root level after the score groups. Load matches by
					// name, so their order does not matter to it.
					xmlWriter.WriteElementString("CoinsTotal", CoinsTotal.ToString());
		            
					xmlWriter.WriteElementString("Lifelines", Lifelines.ToString());
		            
					xmlWriter.WriteElementString("LifelineUnlockTotal", LifelineUnlockTotal.ToString());
		            
					xmlWriter.WriteElementString("FirstPlay", FirstPlay.ToString());
					
		            xmlWriter.WriteEndDocument();
		            xmlWriter.Flush();
		        }
		        // Passing false truncates any existing Temp.xml, so a leftover from an earlier
		        // interrupted save is replaced rather than appended to.
		        using (StreamWriter writer = new StreamWriter("/Documents/Temp.xml", false))
				{
		        	writer.Write(stringBuilder.ToString());
		        }
				stringBuilder.Clear();

				// File.Move throws when the destination exists, so the old file is deleted first.
				// If the process stops between the delete and the move, only Temp.xml remains, and
				// Load promotes it.
				if (File.Exists("/Documents/GameSettings.xml"))
					File.Delete("/Documents/GameSettings.xml");
				File.Move("/Documents/Temp.xml", "/Documents/GameSettings.xml");
	
			}
			catch (Exception)
			{

			}
		}
	}
}
