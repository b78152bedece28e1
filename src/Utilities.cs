using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;

namespace Underline
{
	/// <summary>
	/// Texture loading, sprite building and small maths shared by the scenes.
	/// Files are named relative to /Application/assets/.
	/// </summary>
	public static class Utilities
	{
		public const string AssetsPath = "/Application/assets/";
		
		public static Dictionary<string, Texture2D> TextureCache = new Dictionary<string, Texture2D>();
		public static Dictionary<string, TextureInfo> TextureInfoCache = new Dictionary<string, TextureInfo>();
		
		// one TextureInfo a file, cut into cols x rows tiles the first time it is asked for
		private static TextureInfo TextureInfoFromFile(string file, int cols, int rows)
		{
			// The cache is keyed on the file name only, so a later call with other cols or rows
			// gets the grid from the first call.
			if(!TextureInfoCache.ContainsKey(file))
			{
				Texture2D texture = new Texture2D(AssetsPath + file, false);
				// The texture is kept beside its TextureInfo, and nothing here ever removes an
				// entry from either cache.
				TextureCache[file] = texture;
				TextureInfoCache[file] = new TextureInfo(texture, new Vector2i(cols, rows));
			}
			
			return TextureInfoCache[file];
		}
		
		public static SpriteTile SpriteFromFile(string file)
		{
			return TiledSpriteFromFile(file, 1, 1);
		}
		
		public static SpriteTile TiledSpriteFromFile(string file, int cols, int rows)
		{
			SpriteTile sprite = new SpriteTile(TextureInfoFromFile(file, cols, rows));
			// The quad takes the pixel size of one tile. CenterSprite works from that size, so it
			// has to come after this line.
			sprite.Quad.S = sprite.CalcSizeInPixels();
			sprite.CenterSprite();
			return sprite;
		}
		
		public static SpriteList TiledSpriteListFromFile(string file, int cols, int rows)
		{
			return new SpriteList(TextureInfoFromFile(file, cols, rows));
		}
		
		public static SpriteUV SpriteUVFromFile(string file)
		{
			SpriteUV sprite = new SpriteUV(TextureInfoFromFile(file, 1, 1));
			// This sprite is not centred, unlike the ones from TiledSpriteFromFile.
			sprite.Quad.S = sprite.CalcSizeInPixels();
			return sprite;
		}
		
		// a sprite of the file showing the named frame of its animation
		public static SpriteTile GetAnimFromDictionary(Dictionary<string, Vector2i> anims, string file, string frameName)
		{
			// Asked as a 1x1 grid, so only tile (0,0) exists unless the file was cached earlier
			// with more tiles. An unknown frameName throws KeyNotFoundException.
			SpriteTile sprite = TiledSpriteFromFile(file, 1, 1);
			sprite.TileIndex2D = anims[frameName];
			return sprite;
		}
		
		public static XDocument XmlFromFile(string file)
		{
			return XDocument.Load(AssetsPath + file);
		}
		
		public static float GetDistanceBetweenPoints(Vector2 a, Vector2 b)
		{
			// For example, (3,4) and (0,0) are 5 apart.
			return SafeLength(a - b);
		}
		
		// the angle in degrees of the line from origin to target
		public static float FindAngle(Vector2 target, Vector2 origin)
		{
			// The result is from -180 to 180. For example, target (0,1) with origin (0,0) gives
			// 90.
			return FMath.Atan2(target.Y - origin.Y, target.X - origin.X) * 180.0f / FMath.PI;
		}
		
		public static float SafeLength(Vector2 v)
		{
			return FMath.Sqrt(v.X * v.X + v.Y * v.Y);
		}
		
		public static void Swap<T>(List<T> list, int i, int j)
		{
			// If i equals j, nothing changes. An index out of range throws.
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
		
		// scales a widget laid out for the 960x544 design to the screen
		public static void ResizeUI(Widget widget)
		{
			// Each axis is scaled on its own. For example, a 1920-wide screen gives scaleX 2.0,
			// and the aspect ratio can change.
			float scaleX = AppMain.graphics.Screen.Width / 960.0f;
			float scaleY = AppMain.graphics.Screen.Height / 544.0f;
			
			widget.SetPosition(widget.X * scaleX, widget.Y * scaleY);
			widget.SetSize(widget.Width * scaleX, widget.Height * scaleY);
		}
		
		public static float NextFloat(this Random random)
		{
			return (float)random.NextDouble();
		}
		
		public static float NextSignedFloat(this Random random)
		{
			// The result lies in [-1, 1).
			return (float)random.NextDouble() * 2.0f - 1.0f;
		}
		
		public static Vector2 NextVector2(this Random random)
		{
			// The result always has length 1.
			float angle = random.NextFloat() * 2.0f * FMath.PI;
			return new Vector2(FMath.Cos(angle), FMath.Sin(angle));
		}
	}
}
