// Stand-in of the PlayStation Mobile SDK (headless): written from the game's calls.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.Core.Graphics
{
	public enum VertexFormat { Float, Float2, Float3, Float4 }
	public enum EnableMode { Blend, DepthTest }
	public enum BlendFuncMode { Add }
	public enum BlendFuncFactor { Zero, One, SrcAlpha, OneMinusSrcAlpha }

	public class GraphicsContext : IDisposable
	{
		public ImageRect Screen { get; private set; }
		private readonly Stopwatch clock = Stopwatch.StartNew();
		private double lastSwap;

		/// <summary>
		/// Unlike the SDK, which provides /Application and /Documents itself, this constructor
		/// links /Application to the program's own Application folder and creates /Documents.
		/// </summary>
		public GraphicsContext()
		{
			Screen = new ImageRect(0, 0, 960, 544);
			string app = Path.Combine(AppContext.BaseDirectory, "Application");
			FileInfo link = new FileInfo("/Application");
			if (link.LinkTarget != null && link.LinkTarget != app)
				link.Delete();
			if (!Directory.Exists("/Application") && new FileInfo("/Application").LinkTarget == null)
				Directory.CreateSymbolicLink("/Application", app);
			Directory.CreateDirectory("/Documents");
			Directory.SetCurrentDirectory("/");
		}

		public void Clear() { }
		public void SetShaderProgram(ShaderProgram program) { }
		public void SetVertexBuffer(int index, VertexBuffer buffer) { }
		public void SetTexture(int index, Texture2D texture) { }
		public void Enable(EnableMode mode) { }
		public void Disable(EnableMode mode) { }
		public void SetBlendFunc(BlendFuncMode mode, BlendFuncFactor src, BlendFuncFactor dst) { }

		// Ends a frame: paces the loop to about 60 frames a second.
		public void SwapBuffers()
		{
			// No frame is shown here, whereas the SDK presents the back buffer. This only sleeps
			// until 1/60 s after the last swap. For example, a swap 5 ms after the last one waits
			// ceil(16.67 - 5) = 12 ms.
			double wait = lastSwap + 1000.0 / 60.0 - clock.Elapsed.TotalMilliseconds;
			if (wait > 0)
				Thread.Sleep((int)Math.Ceiling(wait));
			lastSwap = clock.Elapsed.TotalMilliseconds;
		}

		public void Dispose() { }
	}

	public class Texture2D : IDisposable
	{
		public int Width { get; private set; }
		public int Height { get; private set; }
		internal string FileName { get; private set; }

		public Texture2D(string fileName, bool mipmap)
		{
			FileName = fileName;
			if (!File.Exists(fileName))
				throw new FileNotFoundException("File not found", fileName);
			using (FileStream f = File.OpenRead(fileName))
			{
				byte[] h = new byte[24];
				// Only the PNG header is read, to get the width and height, and no pixels are
				// loaded, unlike the SDK's Texture2D. Any other file leaves the size at 0 by 0.
				if (f.Read(h, 0, 24) == 24 && h[1] == 'P' && h[2] == 'N' && h[3] == 'G')
				{
					Width = (h[16] << 24) | (h[17] << 16) | (h[18] << 8) | h[19];
					Height = (h[20] << 24) | (h[21] << 16) | (h[22] << 8) | h[23];
				}
			}
		}

		public void Dispose() { }
	}

	public class ShaderProgram : IDisposable
	{
		public ShaderProgram(string fileName) { }
		public int FindUniform(string name) { return 0; }
		public void SetUniformValue(int index, ref Matrix4 value) { }
		public void SetAttributeBinding(int index, string name) { }
		public void Dispose() { }
	}

	public class VertexBuffer : IDisposable
	{
		public void Dispose() { }
	}
}
