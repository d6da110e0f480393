// Stand-in for the Unity engine's Matrix4x4 (UnityEngine): headless, runs the game's code.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Matrix4x4
	{
		// mRC = row R, column C (Unity's naming).
		public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;

		public Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
		{
			m00 = column0.x; m10 = column0.y; m20 = column0.z; m30 = column0.w;
			m01 = column1.x; m11 = column1.y; m21 = column1.z; m31 = column1.w;
			m02 = column2.x; m12 = column2.y; m22 = column2.z; m32 = column2.w;
			m03 = column3.x; m13 = column3.y; m23 = column3.z; m33 = column3.w;
		}

		public float this[int row, int column] { get { return this[row + column * 4]; } set { this[row + column * 4] = value; } }
		// Column-major index, as in Unity.
		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
					case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
					case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
					case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
					case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
					case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
					case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public static Matrix4x4 zero => new Matrix4x4();
		public static Matrix4x4 identity => new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f };

		public Vector4 GetColumn(int i) => new Vector4(this[0, i], this[1, i], this[2, i], this[3, i]);
		public Vector4 GetRow(int i) => new Vector4(this[i, 0], this[i, 1], this[i, 2], this[i, 3]);
		public void SetColumn(int i, Vector4 v) { this[0, i] = v.x; this[1, i] = v.y; this[2, i] = v.z; this[3, i] = v.w; }
		public void SetRow(int i, Vector4 v) { this[i, 0] = v.x; this[i, 1] = v.y; this[i, 2] = v.z; this[i, 3] = v.w; }

		public Matrix4x4 transpose
		{
			get
			{
				var t = new Matrix4x4();
				for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) t[r, c] = this[c, r];
				return t;
			}
		}

		public Matrix4x4 inverse => Inverse(this);

		// Gauss-Jordan elimination; a singular matrix gives the zero matrix, as in Unity.
		public static Matrix4x4 Inverse(Matrix4x4 m)
		{
			var a = new double[4, 8];
			for (int r = 0; r < 4; r++) { for (int c = 0; c < 4; c++) a[r, c] = m[r, c]; a[r, 4 + r] = 1.0; }
			for (int c = 0; c < 4; c++)
			{
				int pivot = c;
				for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[pivot, c])) pivot = r;
				if (Math.Abs(a[pivot, c]) < 1e-12) return zero;
				if (pivot != c) for (int k = 0; k < 8; k++) { double t = a[c, k]; a[c, k] = a[pivot, k]; a[pivot, k] = t; }
				double inv = 1.0 / a[c, c];
				for (int k = 0; k < 8; k++) a[c, k] *= inv;
				for (int r = 0; r < 4; r++)
				{
					if (r == c || a[r, c] == 0.0) continue;
					double f = a[r, c];
					for (int k = 0; k < 8; k++) a[r, k] -= f * a[c, k];
				}
			}
			var result = new Matrix4x4();
			for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) result[r, c] = (float)a[r, 4 + c];
			return result;
		}

		public static Matrix4x4 Translate(Vector3 v) { Matrix4x4 m = identity; m.m03 = v.x; m.m13 = v.y; m.m23 = v.z; return m; }
		public static Matrix4x4 Scale(Vector3 v) => new Matrix4x4 { m00 = v.x, m11 = v.y, m22 = v.z, m33 = 1f };
		public static Matrix4x4 Rotate(Quaternion q)
		{
			Vector3 c0 = q * Vector3.right, c1 = q * Vector3.up, c2 = q * Vector3.forward;
			return new Matrix4x4(new Vector4(c0.x, c0.y, c0.z, 0f), new Vector4(c1.x, c1.y, c1.z, 0f), new Vector4(c2.x, c2.y, c2.z, 0f), new Vector4(0f, 0f, 0f, 1f));
		}
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => Translate(pos) * Rotate(q) * Scale(s);
		public void SetTRS(Vector3 pos, Quaternion q, Vector3 s) { this = TRS(pos, q, s); }

		// OpenGL-style projection, as Unity's Matrix4x4.Perspective (fov in degrees, vertical).
		public static Matrix4x4 Perspective(float fov, float aspect, float zNear, float zFar)
		{
			float cot = 1f / (float)Math.Tan(fov * Mathf.Deg2Rad / 2f);
			var m = new Matrix4x4();
			m.m00 = cot / aspect;
			m.m11 = cot;
			m.m22 = (zFar + zNear) / (zNear - zFar);
			m.m23 = 2f * zFar * zNear / (zNear - zFar);
			m.m32 = -1f;
			return m;
		}
		public static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar)
		{
			Matrix4x4 m = identity;
			m.m00 = 2f / (right - left);
			m.m11 = 2f / (top - bottom);
			m.m22 = -2f / (zFar - zNear);
			m.m03 = -(right + left) / (right - left);
			m.m13 = -(top + bottom) / (top - bottom);
			m.m23 = -(zFar + zNear) / (zFar - zNear);
			return m;
		}

		public Vector3 MultiplyPoint(Vector3 p)
		{
			float x = m00 * p.x + m01 * p.y + m02 * p.z + m03;
			float y = m10 * p.x + m11 * p.y + m12 * p.z + m13;
			float z = m20 * p.x + m21 * p.y + m22 * p.z + m23;
			float w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
			w = 1f / w;
			return new Vector3(x * w, y * w, z * w);
		}
		public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(
			m00 * p.x + m01 * p.y + m02 * p.z + m03,
			m10 * p.x + m11 * p.y + m12 * p.z + m13,
			m20 * p.x + m21 * p.y + m22 * p.z + m23);
		public Vector3 MultiplyVector(Vector3 v) => new Vector3(
			m00 * v.x + m01 * v.y + m02 * v.z,
			m10 * v.x + m11 * v.y + m12 * v.z,
			m20 * v.x + m21 * v.y + m22 * v.z);

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			var m = new Matrix4x4();
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
			return m;
		}
		public static Vector4 operator *(Matrix4x4 m, Vector4 v) => new Vector4(
			m.m00 * v.x + m.m01 * v.y + m.m02 * v.z + m.m03 * v.w,
			m.m10 * v.x + m.m11 * v.y + m.m12 * v.z + m.m13 * v.w,
			m.m20 * v.x + m.m21 * v.y + m.m22 * v.z + m.m23 * v.w,
			m.m30 * v.x + m.m31 * v.y + m.m32 * v.z + m.m33 * v.w);

		public override string ToString()
		{
			var sb = new System.Text.StringBuilder();
			for (int r = 0; r < 4; r++)
				sb.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}", this[r, 0], this[r, 1], this[r, 2], this[r, 3]));
			return sb.ToString();
		}
	}
}
