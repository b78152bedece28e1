// Stand-in of the PlayStation Mobile SDK (headless): written from the game's calls.
using System;
using System.IO;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.HighLevel.UI
{
	public enum PivotType { TopLeft, TopCenter, MiddleLeft, MiddleCenter }
	public enum Anchors { None }
	public enum ButtonStyle { Custom }
	public enum DialogBackgroundStyle { Custom }
	public enum LayoutOrientation { Horizontal, Vertical }
	public enum FourWayDirection { Up, Down, Left, Right }
	public enum SlideInEffectInterpolator { EaseOut, EaseOutExponential, EaseOutQuad, Elastic }
	public enum SlideOutEffectInterpolator { Linear }
	public enum CrossFadeTransitionInterpolator { EaseOut, EaseOutQuad, SineIn, Smooth }
	public enum PushTransitionInterpolator { EaseOutQuad }
	public enum HorizontalAlignment { Left, Center, Right }
	public enum LineBreak { Word, Clip }

	public struct UIColor
	{
		public float R, G, B, A;
		public UIColor(float r, float g, float b, float a) { R = r; G = g; B = b; A = a; }
	}

	public struct NinePatchMargin
	{
		public int Left, Top, Right, Bottom;
		public NinePatchMargin(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
	}

	public class ImageAsset : IDisposable
	{
		internal readonly string FileName;

		/// <summary>
		/// Only checks that the file exists and keeps its name. No picture is decoded, unlike the
		/// SDK's ImageAsset, which loads the image.
		/// </summary>
		public ImageAsset(string filename)
		{
			if (!File.Exists(filename))
			{
				throw new FileNotFoundException("Image not found: " + filename, filename);
			}
			FileName = filename;
		}

		public void Dispose()
		{
		}
	}

	public class UIFont
	{
		public string FileName { get; private set; }
		public int Size { get; private set; }
		public FontStyle Style { get; private set; }

		public UIFont(string filename, int size, FontStyle style)
		{
			FileName = filename;
			Size = size;
			Style = style;
		}
	}

	public class CustomButtonImageSettings
	{
		public ImageAsset BackgroundNormalImage { get; set; }
		public ImageAsset BackgroundPressedImage { get; set; }
		public ImageAsset BackgroundDisabledImage { get; set; }
		public NinePatchMargin BackgroundNinePatchMargin { get; set; }
	}

	public class TextShadowSettings
	{
		public UIColor Color { get; set; }
		public float HorizontalOffset { get; set; }
	}

	public class TouchEventArgs : EventArgs
	{
	}
}
