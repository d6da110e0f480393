// Stand-in for the Unity engine's textures (UnityEngine Texture, Texture2D, RenderTexture, TextureFormat): pixels kept in memory; nothing is rendered, so a render texture or the screen reads as opaque black.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Textures keep only their size: pixel reads give opaque black, and EncodeToJPG feeds an
	/// all-black image of that size to a small built-in baseline JPEG encoder.
	/// </summary>
	public enum TextureFormat { RGB24 = 3 }

	public class Texture : Object
	{
		internal int m_Width = 1, m_Height = 1;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	// Nothing draws into a texture here (no rendering, and ReadPixels reads a black screen), so every pixel is opaque black.
	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		/// <summary>
		/// This stub ignores format and mipChain; in Unity they choose the pixel format and whether
		/// mipmaps are made.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		public Color GetPixel(int x, int y) { return new Color(0f, 0f, 0f, 1f); }

		// Would copy a region of RenderTexture.active (or of the screen); both read as opaque black, as this texture already is.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }

		// Uploads the pixels to the GPU in Unity; here there is nothing to upload.
		public void Apply() { }

		// Unity's default quality, 75.
		public byte[] EncodeToJPG()
		{
			Color[] black = new Color[m_Width * m_Height];
			Array.Fill(black, new Color(0f, 0f, 0f, 1f));
			return Jpeg.Encode(black, m_Width, m_Height, 75);
		}
	}

	public class RenderTexture : Texture
	{
		/// <summary>
		/// This stub ignores depth; in Unity it sets the bits of the depth buffer.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
		public static RenderTexture active { get; set; }
	}

	// A baseline JPEG encoder (4:4:4, one flat quantization table, fixed-length Huffman codes: simple and valid).
	internal static class Jpeg
	{
		static readonly int[] s_ZigZag = BuildZigZag();
		static readonly double[] s_Cos = BuildCos();

		static int[] BuildZigZag()
		{
			int[] z = new int[64];
			int i = 0;
			for (int s = 0; s < 15; s++)
			{
				if (s % 2 == 0) for (int y = Math.Min(s, 7); y >= Math.Max(0, s - 7); y--) z[i++] = y * 8 + s - y;
				else for (int y = Math.Max(0, s - 7); y <= Math.Min(s, 7); y++) z[i++] = y * 8 + s - y;
			}
			return z;
		}

		static double[] BuildCos()
		{
			double[] c = new double[64];
			for (int x = 0; x < 8; x++) for (int u = 0; u < 8; u++) c[x * 8 + u] = Math.Cos((2 * x + 1) * u * Math.PI / 16);
			return c;
		}

		sealed class Bits
		{
			readonly Stream m_Out;
			int m_Buffer, m_Count;
			public Bits(Stream o) { m_Out = o; }
			public void Write(int value, int length)
			{
				for (int i = length - 1; i >= 0; i--)
				{
					m_Buffer = (m_Buffer << 1) | ((value >> i) & 1);
					if (++m_Count == 8) Flush();
				}
			}
			void Flush()
			{
				m_Out.WriteByte((byte)m_Buffer);
				if (m_Buffer == 0xFF) m_Out.WriteByte(0);
				m_Buffer = 0; m_Count = 0;
			}
			public void Pad() { while (m_Count != 0) Write(1, 1); }
		}

		static int Size(int v) { v = Math.Abs(v); int n = 0; while (v > 0) { n++; v >>= 1; } return n; }

		internal static byte[] Encode(Color[] px, int w, int h, int quality)
		{
			quality = Math.Clamp(quality, 1, 100);
			int scale = quality < 50 ? 5000 / quality : 200 - 2 * quality;
			int q = Math.Clamp((16 * scale + 50) / 100, 1, 255);
			int[] acSymbols = new int[162];
			int[] acCode = new int[256];
			acSymbols[0] = 0x00; acSymbols[1] = 0xF0;
			for (int r = 0, k = 2; r < 16; r++) for (int s = 1; s <= 10; s++) acSymbols[k++] = (r << 4) | s;
			for (int i = 0; i < acSymbols.Length; i++) acCode[acSymbols[i]] = i;

			MemoryStream o = new MemoryStream();
			void W(params int[] bytes) { foreach (int b in bytes) o.WriteByte((byte)b); }
			W(0xFF, 0xD8);
			W(0xFF, 0xE0, 0, 16, 'J', 'F', 'I', 'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0);
			W(0xFF, 0xDB, 0, 67, 0);
			for (int i = 0; i < 64; i++) W(q);
			W(0xFF, 0xC0, 0, 17, 8, h >> 8, h & 255, w >> 8, w & 255, 3, 1, 0x11, 0, 2, 0x11, 0, 3, 0x11, 0);
			W(0xFF, 0xC4, 0, 210, 0x00);
			for (int l = 1; l <= 16; l++) W(l == 4 ? 12 : 0);
			for (int i = 0; i < 12; i++) W(i);
			W(0x10);
			for (int l = 1; l <= 16; l++) W(l == 8 ? 162 : 0);
			W(acSymbols);
			W(0xFF, 0xDA, 0, 12, 3, 1, 0, 2, 0, 3, 0, 0, 63, 0);

			Bits bits = new Bits(o);
			int[] previousDc = new int[3];
			double[] block = new double[64], rows = new double[64];
			for (int by = 0; by < (h + 7) / 8; by++)
				for (int bx = 0; bx < (w + 7) / 8; bx++)
					for (int comp = 0; comp < 3; comp++)
					{
						for (int y = 0; y < 8; y++)
							for (int x = 0; x < 8; x++)
							{
								int ix = Math.Min(bx * 8 + x, w - 1), iy = Math.Min(by * 8 + y, h - 1);
								Color c = px[(h - 1 - iy) * w + ix];
								double r = Math.Clamp(c.r, 0f, 1f) * 255, g = Math.Clamp(c.g, 0f, 1f) * 255, b = Math.Clamp(c.b, 0f, 1f) * 255;
								double v = comp == 0 ? 0.299 * r + 0.587 * g + 0.114 * b
									: comp == 1 ? -0.168736 * r - 0.331264 * g + 0.5 * b + 128 : 0.5 * r - 0.418688 * g - 0.081312 * b + 128;
								block[y * 8 + x] = v - 128;
							}
						for (int y = 0; y < 8; y++)
							for (int u = 0; u < 8; u++)
							{
								double sum = 0;
								for (int x = 0; x < 8; x++) sum += block[y * 8 + x] * s_Cos[x * 8 + u];
								rows[y * 8 + u] = sum * (u == 0 ? Math.Sqrt(0.5) : 1) / 2;
							}
						int[] coef = new int[64];
						for (int k = 0; k < 64; k++)
						{
							int u = s_ZigZag[k] % 8, v = s_ZigZag[k] / 8;
							double sum = 0;
							for (int y = 0; y < 8; y++) sum += rows[y * 8 + u] * s_Cos[y * 8 + v];
							coef[k] = (int)Math.Round(sum * (v == 0 ? Math.Sqrt(0.5) : 1) / 2 / q);
						}
						int diff = coef[0] - previousDc[comp];
						previousDc[comp] = coef[0];
						int size = Size(diff);
						bits.Write(size, 4);
						bits.Write(diff < 0 ? diff + (1 << size) - 1 : diff, size);
						int run = 0;
						for (int k = 1; k < 64; k++)
						{
							if (coef[k] == 0) { run++; continue; }
							while (run > 15) { bits.Write(acCode[0xF0], 8); run -= 16; }
							size = Math.Min(Size(coef[k]), 10);
							int value = Math.Clamp(coef[k], -1023, 1023);
							bits.Write(acCode[(run << 4) | size], 8);
							bits.Write(value < 0 ? value + (1 << size) - 1 : value, size);
							run = 0;
						}
						if (run > 0) bits.Write(acCode[0x00], 8);
					}
			bits.Pad();
			W(0xFF, 0xD9);
			return o.ToArray();
		}
	}
}
