using System;

using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;

namespace Underline
{
	/// <summary>
	/// One board cell, holding its sprite, letter, type and sparkle state. Every method here goes
	/// through GameScene.Instance.
	/// </summary>
	public class LetterNode : IDisposable
	{
		
		public SpriteTile 	letterTile;
		public SpriteTile 	tileEffect;
		public string 		letter;
		public Vector2 		position;
		public bool 		tileUsed;
		public int 			arrayIndex;
		public LetterNodeType letterNodeType;
		
		public Vector2i 	tileIndex;
		
		public int 			tileEffectFrame;
		public int 			tileEffectFrameTotal;

		public LetterNode ()
		{
		}
		
		
		/// <summary>
		/// letterTile must be set before disposing. tileEffect is optional.
		/// </summary>
		public void Dispose()
		{
			letterTile.Cleanup();
			if (tileEffect != null)
				tileEffect.Cleanup();
		}
		
		/// <summary>
		/// Removes the tile from the game board and any icon
		/// </summary>
		public void ResetTile()
		{
			// An empty letter and a tileIndex of (-1,-1) mark the cell as off the board. The
			// sprite is removed from tiles with cleanup, but letterTile still references it.
			tileUsed 		= false;
			letter 			= "";
			letterNodeType 	= LetterNodeType.kDefaultTile;
			tileIndex 		= new Vector2i(-1,-1);
			GameScene.Instance.tiles.RemoveChild(letterTile, true);

		}
		
		/// <summary>
		/// Removes the tile with an effect 
		/// </summary>
		public void RemoveTile()
		{
			// ResetTile removes the real sprite at once, so a copy is placed in tilesUsed to play
			// the shrink. That is 1.2x then 0.2x at 0.1 s each, 0.2 s in total, after which the
			// copy removes itself.
			if (letterNodeType != LetterNodeType.kDefaultTile)
				GameScene.Instance.soundManager.PlaySound("bonus-used.wav");
			
			// create a tile and copy attributes from old tile
			var tempTile = GameScene.Instance.CreateNewLetterTile(letter, letterNodeType);
			tempTile.CenterSprite();
			tempTile.Position 	= letterTile.Position;
			GameScene.Instance.tilesUsed.AddChild(tempTile);

			ScaleTo initScale	= new ScaleTo( new Vector2(1.2f, 1.2f), 0.10f);
			ScaleTo scale		= new ScaleTo( new Vector2(0.2f,0.2f), 0.10f);

			Sequence sequenceScale = new Sequence();
			sequenceScale.Add(initScale);
			sequenceScale.Add(scale);
			sequenceScale.Add(new CallFunc( () =>
			{
				GameScene.Instance.tilesUsed.RemoveChild(tempTile, true);
				
			}
			));
			tempTile.RunAction(sequenceScale);
			
			// This must run before ResetTile. RemoveTileEffect uses letterNodeType to pick the
			// sparkle layer, and ResetTile sets the type back to kDefaultTile, which would skip
			// the removal.
			RemoveTileEffect(); // remove any sparkles
			ResetTile(); // remove tile
		}

		
		public void AddSparkleToTile()
		{

			// setup to update the animation sparkle
			tileEffectFrame 		= 1;
			tileEffectFrameTotal 	= 100;
			tileEffect = Utilities.GetAnimFromDictionary(GameScene.Instance.multiplierAnim, 
			                                             "TileAnims/MultiplierSparkle.png",
			                                             "85x85-Sparkle0001");
			
			tileEffect.Position = letterTile.Position;
			tileEffect.CenterSprite();
			tileEffect.Name = "BonusEffect";
			
			GameScene.Instance.multiplierSparkles.AddChild(tileEffect);
			// An interval of 0.0333 s is about 30 updates a second, so a 100-frame sparkle loop
			// lasts roughly 3.3 s.
			GameScene.Instance.ScheduleInterval(this.UpdateTileAnims, 0.0333333f, 0);
		}

		public void AddBonusSparkleToTile()
		{
			
			// setup to update the animation sparkle
			tileEffectFrame 		= 1;
			tileEffectFrameTotal 	= 100;
			tileEffect = Utilities.GetAnimFromDictionary(GameScene.Instance.bonusAnim, 
			                                             "TileAnims/BonusSparkle.png",
			                                             "animation-bonus-highlight0001");
			
			tileEffect.Position = letterTile.Position;
			tileEffect.CenterSprite();
			tileEffect.Name = "BonusEffect";
			
			GameScene.Instance.bonusSparkles.AddChild(tileEffect);
			GameScene.Instance.ScheduleInterval(this.UpdateTileAnims, 0.0333333f, 0);
		}

				
		public void UpdateTileAnims(float dt)
		{
			// calc which animation we are using based off the letter
			string tileAnimID = "";

			// calc which animation we are using based off the letter
			if(letterNodeType == LetterNodeType.kBronzeBonus ||
			   letterNodeType == LetterNodeType.kSilverBonus ||
			   letterNodeType == LetterNodeType.kGoldBonus)
			{
				// The frame is padded to four digits, so frame 7 gives
				// "animation-bonus-highlight0007". The first frame matches the "0001" id used when
				// the effect was created.
				tileAnimID = "animation-bonus-highlight" + tileEffectFrame.ToString("0000");
				tileEffect.TileIndex2D = Utilities.GetAnimFromDictionary(GameScene.Instance.bonusAnim, 
				                                           "TileAnims/BonusSparkle.png",
				                                           tileAnimID).TileIndex2D; // use id to update animation frame
			}
			else
			{
				tileAnimID = "85x85-Sparkle" + tileEffectFrame.ToString("0000");
				tileEffect.TileIndex2D = Utilities.GetAnimFromDictionary(GameScene.Instance.multiplierAnim, 
				                                           "TileAnims/MultiplierSparkle.png",
				                                           tileAnimID).TileIndex2D; // use id to update animation frame
			}

			// reset animation frame counter
			if(tileEffectFrame >= tileEffectFrameTotal)
			{
				tileEffectFrame = 1;
				return;
			}
			
			tileEffectFrame++;
		}


		// swaps a normal letter tile with a multiplier letter tile
		public void SwapTileForMultiplier(int currentMultiplier)
		{
			// call support function
			LetterNodeType type 	= (LetterNodeType)((int)LetterNodeType.kMultiplier2x + (currentMultiplier - 2));
			var multiplierTile 		= GameScene.Instance.CreateNewLetterTile("", type);
			
			multiplierTile.CenterSprite();
			multiplierTile.Position = position;
			// The tile starts at 0.2 scale and grows to full size over 0.1 s. The sparkle is
			// attached only after that growth finishes.
			multiplierTile.Scale = new Vector2(0.2f, 0.2f);
			
			Sequence sequence = new Sequence(); // allows others actions to begin
			sequence.Add(new ScaleTo( new Vector2(1, 1), 0.10f ) );
			sequence.Add(new CallFunc(AddSparkleToTile));

			tileUsed 			= true;
			letter 				= "?";
			letterTile 			= multiplierTile;
			letterTile.RunAction(sequence);
			// This is assigned before the sequence's CallFunc fires, so UpdateTileAnims sees the
			// multiplier type and picks the multiplier sparkle frames.
			letterNodeType		= type;

			GameScene.Instance.tiles.AddChild(letterTile);
		}
		

		public void ReplaceTileWithMultiplier(int currentMultiplier)
		{
			// remove any tile sparkles
			RemoveTileEffect();

			// notify the notification system
			if(currentMultiplier == 2)
				 Globals.notificationSystem.AwardAchievement(AchievementIDs.kEarn2xMultiplier);
			else if (currentMultiplier == 3)
				Globals.notificationSystem.AwardAchievement(AchievementIDs.kEarn3xMultiplier);
			else if (currentMultiplier == 4)
				Globals.notificationSystem.AwardAchievement(AchievementIDs.kEarn4xMultiplier);
			   
			
			// play sound
			if(letterNodeType != LetterNodeType.kDefaultTile)
				GameScene.Instance.soundManager.PlaySound("bonus-used.wav");
					
			// create a tile and copy attributes from old tile
			var tempTile = GameScene.Instance.CreateNewLetterTile(letter, letterNodeType);
			tempTile.CenterSprite();
			tempTile.Position 	= letterTile.Position;

			// add tile to the the tile genie animations + sparkles node / layer
			GameScene.Instance.tilesUsed.AddChild(tempTile);
			
			Sequence sequence = new Sequence(); // allows others actions to begin
			sequence.Add(new ScaleTo( new Vector2(1.2f, 1.2f), 0.10f ) );
			sequence.Add(new ScaleTo( new Vector2(0.2f,0.2f), 0.10f ) );
			sequence.Add(new CallFunc( () =>
			{
				GameScene.Instance.tilesUsed.RemoveChild(tempTile, true);
				
			}
			));
			
			tempTile.RunAction(sequence);
			
			// swap out tiles with a delay
			Sequence sequence2 = new Sequence();
			sequence2.Add(new DelayTime(0.2f));
			sequence2.Add(new CallFunc( () =>
			{
				
				SwapTileForMultiplier(currentMultiplier);
				
			}
			));
			GameScene.Instance.RunAction(sequence2);

			ResetTile(); // remove tile
		}



		public void SwapTileWithBonus(LetterNodeType bonusType)
		{
			// pick a random common letter for the bonus tile
			string bonusLetters = "AEIOULNRSTDGBCMP";
			int letterIndex 	= Globals.random.Next(bonusLetters.Length);

			// call support function
			var bonusTile 	= GameScene.Instance.CreateNewLetterTile(bonusLetters[letterIndex].ToString(), bonusType);
			
			bonusTile.CenterSprite();
			bonusTile.Position = position;
			bonusTile.Scale = new Vector2(0.2f, 0.2f);
			
			Sequence sequence = new Sequence(); // allows others actions to begin
			sequence.Add(new ScaleTo( new Vector2(1, 1), 0.10f ) );
			sequence.Add(new CallFunc(AddBonusSparkleToTile));

			tileUsed 			= true;
			// The same index feeds both the sprite and letter, so the shown tile and the stored
			// letter always agree.
			letter 				= bonusLetters[letterIndex].ToString();
			letterTile 			= bonusTile;
			letterTile.RunAction(sequence);
			letterNodeType		= bonusType;

			GameScene.Instance.tiles.AddChild(letterTile);
		}
		
		public void ReplaceTileWithBonus(LetterNodeType bonusType)
		{
			// remove any tile sparkles
			RemoveTileEffect();

			// play sound
			if(letterNodeType != LetterNodeType.kDefaultTile)
				GameScene.Instance.soundManager.PlaySound("bonus-used.wav");
			
			// create a tile and copy attributes from old tile
			var tempTile = GameScene.Instance.CreateNewLetterTile(letter, letterNodeType);
			tempTile.CenterSprite();
			tempTile.Position 	= letterTile.Position;

			// add tile to the the tile genie animations + sparkles node / layer
			GameScene.Instance.tilesUsed.AddChild(tempTile);
			
			Sequence sequence = new Sequence(); // allows others actions to begin
			sequence.Add(new ScaleTo( new Vector2(1.2f, 1.2f), 0.10f ) );
			sequence.Add(new ScaleTo( new Vector2(0.2f,0.2f), 0.10f ) );
			sequence.Add(new CallFunc( () =>
			{
				GameScene.Instance.tilesUsed.RemoveChild(tempTile, true);
				
			}
			));
			
			tempTile.RunAction(sequence);
			
			// swap out tiles with a delay
			Sequence sequence2 = new Sequence();
			sequence2.Add(new DelayTime(0.2f));
			sequence2.Add(new CallFunc( () =>
			{
				
				SwapTileWithBonus(bonusType);
				
			}
			));
			GameScene.Instance.RunAction(sequence2);

			ResetTile(); // remove tile
		}



		/// <summary>
		/// Default tiles never have a sparkle. Bonus types are looked up in bonusSparkles and all
		/// other non-default types in multiplierSparkles, matching where AddBonusSparkleToTile and
		/// AddSparkleToTile put them.
		/// </summary>
		public void RemoveTileEffect()
		{
			// read if there is a child with effect
			if(letterNodeType != LetterNodeType.kDefaultTile) // is multiplier
			{
				if(letterNodeType == LetterNodeType.kBronzeBonus ||
				   letterNodeType == LetterNodeType.kSilverBonus ||
				   letterNodeType == LetterNodeType.kGoldBonus)
				{
					GameScene.Instance.bonusSparkles.RemoveChild(tileEffect, true); // remove any sparkle
				}
				else
				{	// remove any sparkle
					GameScene.Instance.multiplierSparkles.RemoveChild(tileEffect, true); 
				}

				// remove any update functions
				GameScene.Instance.Unschedule(this.UpdateTileAnims);
			}
			
		}


		public void SpawnNextTile()
		{
			GameScene.Instance.SpawnLettersWithDelay();
		}
	}
}
