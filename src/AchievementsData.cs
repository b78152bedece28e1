/*
 * Keeps a player's word count, games played and 27 achievement flags, and stores them as an XML
 * file under /Documents. Load reads that file into the public fields. If there is no main file, it
 * recovers an interrupted save, or it writes a default file when no data exists at all. Save
 * builds the whole document in memory, writes it to a temp file and then moves that file into
 * place. Callers read and change the fields directly between these calls, and both the Load switch
 * and the Save loop assume 27 flags.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Underline
{
	public class AchievementsData
	{
		/// <summary>
		/// One flag per achievement, index 0 to 26; Load maps each index to a fixed element name,
		/// and Save names each element by casting the index to AchievementIDs.
		/// </summary>
		public bool[] achievementsUnlocked;
		public int wordCount;
		public int gamesPlayed;
		
		/// <summary>
		/// Starts with zero counts and every flag false, the same state Load writes out when no
		/// file exists.
		/// </summary>
		public AchievementsData()
		{
			wordCount = 0;
			gamesPlayed = 0;
			
			achievementsUnlocked = new bool[27];
			for(int i = 0; i < 27; i ++){
				achievementsUnlocked[i] = false;
			}
		}
		
		public void Load(){
			if (File.Exists("/Documents/Achievements.xml")){
				StreamReader streamReader = new StreamReader("/Documents/Achievements.xml");
								
				XmlTextReader reader = new XmlTextReader(streamReader);
				reader.XmlResolver = null;
				
				// Elements are matched by name at any depth, so nesting is not checked; unknown
				// names are skipped, and a missing element leaves its field's current value. A
				// value that Int32.Parse or Boolean.Parse rejects throws out of Load after the
				// finally block closes the readers.
				try{
				while ( reader.Read() ){
					if (reader.NodeType == XmlNodeType.Element){
						switch(reader.Name){
							case "WordCount":
								wordCount = Int32.Parse(reader.ReadElementContentAsString());
								break;
							case "GamesPlayed":
								gamesPlayed = Int32.Parse(reader.ReadElementContentAsString());
								break;
							case "k1000Words":
								// For example, <k1000Words>True</k1000Words> sets index 0;
								// Boolean.Parse accepts True or False in any letter case.
								achievementsUnlocked[0] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "k10000Words":
								achievementsUnlocked[1] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "k100000Words":
								achievementsUnlocked[2] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "k4LetterWord":
								achievementsUnlocked[3] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "k5LetterWord":
								achievementsUnlocked[4] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "k6LetterWord":
								achievementsUnlocked[5] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kAZAchievement":
								achievementsUnlocked[6] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kUnderlineAchievement":
								achievementsUnlocked[7] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kAlbinoPixelAchievement":
								achievementsUnlocked[8] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kCreate8Words":
								achievementsUnlocked[9] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kCreate14Words":
								achievementsUnlocked[10] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kCreate20Words":
								achievementsUnlocked[11] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kEarn2xMultiplier":
								achievementsUnlocked[12] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kEarn3xMultiplier":
								achievementsUnlocked[13] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kEarn4xMultiplier":
								achievementsUnlocked[14] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kAverage8Words":
								achievementsUnlocked[15] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kAverage10Words":
								achievementsUnlocked[16] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kAverage12Words":
								achievementsUnlocked[17] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "k100GamesPlayed":
								achievementsUnlocked[18] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kEarn5GoldTiles":
								achievementsUnlocked[19] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kScoreOver100k":
								achievementsUnlocked[20] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kScoreOver25kNoAutoHint":
								achievementsUnlocked[21] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kOver100WordsSingleWordMode":
								achievementsUnlocked[22] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "k50WordsWordsearchMode":
								achievementsUnlocked[23] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kBonusChain":
								achievementsUnlocked[24] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kOver4MinsTimeAttack":
								achievementsUnlocked[25] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
							case "kPlayedWordsStartingWithEveryLetter":
								achievementsUnlocked[26] = Boolean.Parse(reader.ReadElementContentAsString());
								break;
						}
					}
				}
				}finally{
				reader.Close();
				streamReader.Close();
				streamReader.Dispose();
				}
			}else if(File.Exists("/Documents/AchievementsTemp.xml")){
				File.Move("/Documents/AchievementsTemp.xml", "/Documents/Achievements.xml");
				Load();
			}else{
				// No saved data at all: reset to defaults and write a fresh file so the next Load
				// takes the first branch.
				wordCount = 0;
				gamesPlayed = 0;
				
				achievementsUnlocked = new bool[27];
				for(int i = 0; i < 27; i ++){
					achievementsUnlocked[i] = false;
				}
				
				Save();
			}
			
			
		}
		
		
		
		
		public void Save()
		{
			// The document is built in a StringBuilder first, so nothing touches disk until the
			// XML is complete.
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			StringBuilder sb = new StringBuilder();
			
			// Any exception from this block is caught and dropped, so the caller gets no sign of a
			// failed save; if it happens after the delete, only the temp file remains for Load to
			// recover.
			try{
				using (XmlWriter sw = XmlWriter.Create(sb, settings))
				{
					sw.WriteStartDocument();
				
							sw.WriteStartElement("GameSettings");
				
								sw.WriteElementString("WordCount", wordCount.ToString());
								sw.WriteElementString("GamesPlayed", gamesPlayed.ToString());
					
					// WriteEndElement below closes only Achievements; WriteEndDocument then closes
					// the still-open GameSettings root.
					sw.WriteStartElement("Achievements");	
					
						for(int i = 0; i < 27; i ++){
							AchievementIDs id = (AchievementIDs) i;
							sw.WriteElementString(id.ToString(), achievementsUnlocked[i].ToString());
						}
						
					sw.WriteEndElement();
					
					sw.WriteEndDocument();
					
					sw.Flush();
				}
					
				// The false argument overwrites rather than appends, so a leftover temp file from
				// an earlier attempt is replaced.
				using(System.IO.StreamWriter file = new System.IO.StreamWriter("/Documents/AchievementsTemp.xml", false)) 
				{
					file.Write(sb.ToString());
				}
				sb.Clear();
				
				// The old file is deleted before the move because File.Move fails when the
				// destination already exists.
				if(File.Exists("/Documents/Achievements.xml")){
					File.Delete("/Documents/Achievements.xml");
				}
				
				File.Move("/Documents/AchievementsTemp.xml", "/Documents/Achievements.xml");
			}catch(Exception){
			
			}
				
				
		}
		
		
	}
}
