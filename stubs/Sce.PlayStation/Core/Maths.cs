// Stand-in of the PlayStation Mobile SDK (headless): written from the game's calls.
using System;

namespace Sce.PlayStation.Core
{
	public static class FMath
	{
		public const float PI = (float)Math.PI;
		public static float Abs(float x) { return Math.Abs(x); }
		public static float Sin(float x) { return (float)Math.Sin(x); }
		public static float Cos(float x) { return (float)Math.Cos(x); }
		public static float Sqrt(float x) { return (float)Math.Sqrt(x); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	}

	public struct Vector2 : IEquatable<Vector2>
	{
		public float X, Y;
		public Vector2(float x, float y) { X = x; Y = y; }
		public static readonly Vector2 Zero = new Vector2(0, 0), One = new Vector2(1, 1), UnitX = new Vector2(1, 0), UnitY = new Vector2(0, 1);
		public float Length() { return FMath.Sqrt(X * X + Y * Y); }
		public Vector2 Normalize() { float l = Length(); return l > 0 ? this / l : this; }
		public float Angle() { return FMath.Atan2(Y, X); }
		public Vector2 Rotate(float a) { float c = FMath.Cos(a), s = FMath.Sin(a); return new Vector2(c * X - s * Y, s * X + c * Y); }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.X, -a.Y); }
		public static Vector2 operator *(Vector2 a, Vector2 b) { return new Vector2(a.X * b.X, a.Y * b.Y); }
		public static Vector2 operator *(Vector2 a, float s) { return new Vector2(a.X * s, a.Y * s); }
		public static Vector2 operator *(float s, Vector2 a) { return new Vector2(a.X * s, a.Y * s); }
		public static Vector2 operator /(Vector2 a, Vector2 b) { return new Vector2(a.X / b.X, a.Y / b.Y); }
		public static Vector2 operator /(Vector2 a, float s) { return new Vector2(a.X / s, a.Y / s); }
		public static bool operator ==(Vector2 a, Vector2 b) { return a.X == b.X && a.Y == b.Y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public bool Equals(Vector2 v) { return this == v; }
		public override bool Equals(object o) { return o is Vector2 && this == (Vector2)o; }
		public override int GetHashCode() { return HashCode.Combine(X, Y); }
		public override string ToString() { return "(" + X + "," + Y + ")"; }
	}

	public struct Vector2i : IEquatable<Vector2i>
	{
		public int X, Y;
		public Vector2i(int x, int y) { X = x; Y = y; }
		public static bool operator ==(Vector2i a, Vector2i b) { return a.X == b.X && a.Y == b.Y; }
		public static bool operator !=(Vector2i a, Vector2i b) { return !(a == b); }
		public bool Equals(Vector2i v) { return this == v; }
		public override bool Equals(object o) { return o is Vector2i && this == (Vector2i)o; }
		public override int GetHashCode() { return HashCode.Combine(X, Y); }
		public override string ToString() { return "(" + X + "," + Y + ")"; }
	}

	public struct Vector4 : IEquatable<Vector4>
	{
		public float X, Y, Z, W;
		public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
		public float R { get { return X; } set { X = value; } }
		public float G { get { return Y; } set { Y = value; } }
		public float B { get { return Z; } set { Z = value; } }
		public float A { get { return W; } set { W = value; } }
		public static Vector4 operator +(Vector4 a, Vector4 b) { return new Vector4(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W); }
		public static Vector4 operator -(Vector4 a, Vector4 b) { return new Vector4(a.X - b.X, a.Y - b.Y, a.Z - b.Z, a.W - b.W); }
		public static Vector4 operator *(Vector4 a, Vector4 b) { return new Vector4(a.X * b.X, a.Y * b.Y, a.Z * b.Z, a.W * b.W); }
		public static Vector4 operator *(Vector4 a, float s) { return new Vector4(a.X * s, a.Y * s, a.Z * s, a.W * s); }
		public static Vector4 operator *(float s, Vector4 a) { return a * s; }
		public static Vector4 operator /(Vector4 a, float s) { return a * (1f / s); }
		public static bool operator ==(Vector4 a, Vector4 b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z && a.W == b.W; }
		public static bool operator !=(Vector4 a, Vector4 b) { return !(a == b); }
		public bool Equals(Vector4 v) { return this == v; }
		public override bool Equals(object o) { return o is Vector4 && this == (Vector4)o; }
		public override int GetHashCode() { return HashCode.Combine(X, Y, Z, W); }
		public override string ToString() { return "(" + X + "," + Y + "," + Z + "," + W + ")"; }
	}

	public struct Rectangle
	{
		public float X, Y, Width, Height;
		public Rectangle(float x, float y, float width, float height) { X = x; Y = y; Width = width; Height = height; }
	}

	// Column vectors: p' = M * p. Mrc = row r, column c.
	public struct Matrix4
	{
		public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

		private float[] Cells()
		{
			return new float[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };
		}

		public static Matrix4 Identity { get { Matrix4 m = new Matrix4(); m.M11 = m.M22 = m.M33 = m.M44 = 1; return m; } }

		public static Matrix4 operator *(Matrix4 a, Matrix4 b)
		{
			float[] x = a.Cells(), y = b.Cells(), p = new float[16];
			for (int i = 0; i < 16; i++)
				for (int k = 0; k < 4; k++)
					p[i] += x[i / 4 * 4 + k] * y[k * 4 + i % 4];
			Matrix4 m;
			m.M11 = p[0]; m.M12 = p[1]; m.M13 = p[2]; m.M14 = p[3]; m.M21 = p[4]; m.M22 = p[5]; m.M23 = p[6]; m.M24 = p[7];
			m.M31 = p[8]; m.M32 = p[9]; m.M33 = p[10]; m.M34 = p[11]; m.M41 = p[12]; m.M42 = p[13]; m.M43 = p[14]; m.M44 = p[15];
			return m;
		}

		public static Matrix4 Translation(float x, float y, float z) { Matrix4 m = Identity; m.M14 = x; m.M24 = y; m.M34 = z; return m; }
		public static Matrix4 Scale(float x, float y, float z) { Matrix4 m = Identity; m.M11 = x; m.M22 = y; m.M33 = z; return m; }
		public static Matrix4 Ortho(float left, float right, float bottom, float top, float near, float far)
		{
			Matrix4 m = Identity;
			m.M11 = 2 / (right - left); m.M22 = 2 / (top - bottom); m.M33 = -2 / (far - near);
			m.M14 = -(right + left) / (right - left); m.M24 = -(top + bottom) / (top - bottom); m.M34 = -(far + near) / (far - near);
			return m;
		}
	}
}
