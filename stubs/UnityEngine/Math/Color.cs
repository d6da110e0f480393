// Stand-in for the Unity engine's Color (UnityEngine): headless, runs the game's code.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Holds four float channels. The == operator compares through the Vector4 conversion, while
	/// Equals and GetHashCode compare the exact channel values.
	/// </summary>
	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color green => new Color(0f, 1f, 0f, 1f);
		public static Color white => new Color(1f, 1f, 1f, 1f);
		public static Color black => new Color(0f, 0f, 0f, 1f);
		public static Color yellow => new Color(1f, 0.921568632f, 0.0156862754f, 1f);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1f);

		public static bool operator ==(Color a, Color b) => (Vector4)a == (Vector4)b;
		public static bool operator !=(Color a, Color b) => !(a == b);

		public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
		public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);

		public bool Equals(Color o) => r.Equals(o.r) && g.Equals(o.g) && b.Equals(o.b) && a.Equals(o.a);
		public override bool Equals(object other) => other is Color c && Equals(c);
		public override int GetHashCode() => ((Vector4)this).GetHashCode();
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}
}
