// Stand-in of the PlayStation Mobile SDK (headless): written from the game's calls.
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	public static class Common
	{
		public static void Assert(bool condition)
		{
			if (!condition)
				throw new InvalidOperationException("GameEngine2D assertion failed");
		}
	}

	public class MatrixStack
	{
		private readonly Stack<Matrix4> saved = new Stack<Matrix4>();
		internal Matrix4 Top = Matrix4.Identity;

		public void Push() { saved.Push(Top); }
		public void Pop() { Top = saved.Pop(); }
		public void SetIdentity() { Top = Matrix4.Identity; }
		internal void Mul(Matrix4 m) { Top = Top * m; }
	}

	// The Director's drawing state: nothing reaches a screen.
	public class DrawContext
	{
		internal Camera2D Camera = new Camera2D();

		public GraphicsContext Context { get; private set; }
		public MatrixStack ModelMatrix { get; } = new MatrixStack();

		internal DrawContext(GraphicsContext context) { Context = context; }

		public Matrix4 GetMVP() { return Camera.Projection() * ModelMatrix.Top; }
	}

	// Quads written between ImmBeginQuads and ImmEndQuads; kept, drawn nowhere.
	public class ImmediateModeQuads<T> where T : struct
	{
		private readonly T[] vertices;
		private uint count, expected;

		public uint MaxQuads { get; private set; }

		/// <summary>
		/// This stub ignores gl and formats and only keeps the vertices in an array. The SDK class
		/// builds a vertex buffer of those formats to draw with.
		/// </summary>
		public ImmediateModeQuads(DrawContext gl, uint maxQuads, VertexFormat[] formats)
		{
			MaxQuads = maxQuads;
			vertices = new T[maxQuads * 4];
		}

		public void ImmBeginQuads(uint num)
		{
			Common.Assert(num <= MaxQuads);
			expected = num;
			count = 0;
		}

		public void ImmAddQuad(T v0, T v1, T v2, T v3)
		{
			Common.Assert(count < expected);
			vertices[count * 4] = v0;
			vertices[count * 4 + 1] = v1;
			vertices[count * 4 + 2] = v2;
			vertices[count * 4 + 3] = v3;
			count++;
		}

		public void ImmEndQuads() { Common.Assert(count == expected); }
		public void Dispose() { }
	}
}
