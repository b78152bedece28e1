// Stand-in of the PlayStation Mobile SDK (headless): written from the game's calls.
using System;
using System.IO;

namespace Sce.PlayStation.Core.Imaging
{
	public enum FontStyle { Regular, Bold }

	public struct ImageRect
	{
		public int X, Y, Width, Height;
		public ImageRect(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
	}

	public class Font : IDisposable
	{
		public Font(string fileName, int size, FontStyle style)
		{
			if (!File.Exists(fileName))
				throw new FileNotFoundException("File not found", fileName);
		}

		public void Dispose() { }
	}
}
