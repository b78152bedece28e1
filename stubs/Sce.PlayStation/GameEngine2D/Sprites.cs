// Stand-in of the PlayStation Mobile SDK (headless): written from the game's calls.
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	public static class Colors
	{
		public static readonly Vector4 White = new Vector4(1, 1, 1, 1);
	}

	public class TextureInfo : IDisposable
	{
		public Texture2D Texture { get; private set; }
		public Vector2i NumTiles { get; private set; }
		public Vector2 TileSizeInPixelsf { get { return new Vector2((float)Texture.Width / NumTiles.X, (float)Texture.Height / NumTiles.Y); } }

		public TextureInfo(Texture2D texture, Vector2i numTiles)
		{
			Texture = texture;
			NumTiles = numTiles;
		}

		public void Dispose() { }
	}

	// A rectangle: its corner T and size S.
	public struct TRS
	{
		public Vector2 T, S;
	}

	public abstract class SpriteBase : Node
	{
		// Content rectangle in local units (pixels).
		public TRS Quad;
		public Vector4 Color { get; set; } = Colors.White;
		public TextureInfo TextureInfo { get; set; }

		public abstract Vector2 CalcSizeInPixels();

		public void CenterSprite()
		{
			Quad.T = -Quad.S / 2;
		}

		public bool IsWorldPointInsideContentLocalBounds(Vector2 point)
		{
			Vector2 p = WorldToLocal(point) - Quad.T;
			return p.X >= 0 && p.Y >= 0 && p.X <= Quad.S.X && p.Y <= Quad.S.Y;
		}
	}

	// One tile of a tiled texture; TileIndex2D counts columns from the left, rows from the bottom.
	public class SpriteTile : SpriteBase
	{
		public Vector2i TileIndex2D;

		public SpriteTile(TextureInfo info, Vector2i index)
		{
			TextureInfo = info;
			TileIndex2D = index;
			Quad.S = info.TileSizeInPixelsf;
		}

		public SpriteTile(TextureInfo info) : this(info, new Vector2i(0, 0)) { }

		public override Vector2 CalcSizeInPixels() { return TextureInfo.TileSizeInPixelsf; }
	}

	// A whole texture; UV.S is the part of it shown.
	public class SpriteUV : SpriteBase
	{
		public TRS UV;

		public SpriteUV(TextureInfo info)
		{
			TextureInfo = info;
			UV.S = Vector2.One;
			Quad.S = info.TileSizeInPixelsf;
		}

		public override Vector2 CalcSizeInPixels() { return TextureInfo.TileSizeInPixelsf * UV.S; }
	}

	// A batch of sprites of one texture: its children.
	public class SpriteList : Node
	{
		public TextureInfo TextureInfo { get; set; }
		public SpriteList(TextureInfo info) { TextureInfo = info; }
	}

	public class FontMap : IDisposable
	{
		public Font Font { get; private set; }
		public int CharPixelHeight { get; private set; }

		public FontMap(Font font, int charPixelHeight)
		{
			Font = font;
			CharPixelHeight = charPixelHeight;
		}

		public void Dispose() { }
	}

	public class Label : Node
	{
		public string Text { get; set; } = "";
		public FontMap FontMap { get; set; }
		public Vector4 Color { get; set; } = Colors.White;
		public float HeightScale { get; set; } = 1;
	}
}
