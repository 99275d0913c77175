// Stand-in for the Unity engine: the value types that the scripts use.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public override string ToString()
		{
			return "(" + Engine.Format(x) + ", " + Engine.Format(y) + ")";
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		/// <summary>
		/// Prints up to four decimals with trailing zeros dropped, as (8, -2, 0), as the other
		/// ToString methods here do, unlike Unity, which prints a fixed count of decimals.
		/// </summary>
		public override string ToString()
		{
			return "(" + Engine.Format(x) + ", " + Engine.Format(y) + ", " + Engine.Format(z) + ")";
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 min
		{
			get { return center - size * 0.5f; }
		}

		public Vector3 max
		{
			get { return center + size * 0.5f; }
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float xMax
		{
			get { return x + width; }
		}

		public float yMax
		{
			get { return y + height; }
		}

		public override string ToString()
		{
			return "(" + Engine.Format(x) + ", " + Engine.Format(y) + ", " + Engine.Format(width) + ", " + Engine.Format(height) + ")";
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static readonly Color green = new Color(0, 1, 0, 1);
		public static readonly Color cyan = new Color(0, 1, 1, 1);
		public static readonly Color red = new Color(1, 0, 0, 1);
		public static readonly Color white = new Color(1, 1, 1, 1);

		public override string ToString()
		{
			return "RGBA(" + Engine.Format(r) + ", " + Engine.Format(g) + ", " + Engine.Format(b) + ", " + Engine.Format(a) + ")";
		}
	}
}
