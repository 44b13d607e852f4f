// Stand-in for UnityEngine (engine stand-in): Texture, Texture2D (a pixel buffer, PNG in and out), RenderTexture and Sprite as blank art.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}

	public enum FilterMode
	{
		Point = 0
	}

	public enum TextureWrapMode
	{
		Clamp = 1
	}

	public enum RenderTextureFormat
	{
		RGB565 = 4,
		Default = 7
	}

	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
		public int anisoLevel { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		private Color[] pixels = new Color[0];

		public Texture2D()
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			format = textureFormat;
			SetSize(width, height);
		}

		public TextureFormat format { get; private set; }

		// Formats without an alpha channel read back opaque.
		private bool HasAlpha
		{
			get { return format != TextureFormat.RGB24; }
		}

		private void SetSize(int w, int h)
		{
			m_Width = Math.Max(w, 0);
			m_Height = Math.Max(h, 0);
			pixels = new Color[m_Width * m_Height];
		}

		// Rows run bottom to top, as in Unity.
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
			{
				Array.Copy(pixels, (y + row) * m_Width + x, block, row * blockWidth, blockWidth);
			}
			return block;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != pixels.Length)
			{
				throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data available");
			}
			Array.Copy(colors, pixels, pixels.Length);
			if (!HasAlpha) for (int i = 0; i < pixels.Length; i++) pixels[i].a = 1f;
		}

		private void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			if (!HasAlpha) color.a = 1f;
			pixels[y * m_Width + x] = color;
		}

		private void CheckBlock(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
			{
				throw new ArgumentException("Texture2D.GetPixels: the block is outside the texture");
			}
		}

		// Copies the source rect of the active render target (or the screen) into this texture at
		// (destX, destY). Nothing is ever drawn here, so every pixel read is black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int sourceWidth = RenderTexture.active != null ? RenderTexture.active.width : Screen.width;
			int sourceHeight = RenderTexture.active != null ? RenderTexture.active.height : Screen.height;
			Color background = Color.black;
			int sx = Mathf.FloorToInt(source.x), sy = Mathf.FloorToInt(source.y);
			int w = (int)source.width, h = (int)source.height;
			for (int row = 0; row < h; row++)
			{
				for (int col = 0; col < w; col++)
				{
					if (sx + col < 0 || sy + row < 0 || sx + col >= sourceWidth || sy + row >= sourceHeight) continue;
					SetPixel(destX + col, destY + row, background);
				}
			}
		}

		// No GPU copy to upload: the pixel buffer is the texture.
		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			using (MemoryStream png = new MemoryStream())
			{
				png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				byte[] header = new byte[13];
				WriteBigEndian(header, 0, (uint)m_Width);
				WriteBigEndian(header, 4, (uint)m_Height);
				header[8] = 8;
				header[9] = 6;
				WriteChunk(png, "IHDR", header);
				using (MemoryStream raw = new MemoryStream())
				{
					using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
					{
						byte[] line = new byte[1 + m_Width * 4];
						// PNG rows run top to bottom.
						for (int row = m_Height - 1; row >= 0; row--)
						{
							for (int col = 0; col < m_Width; col++)
							{
								Color32 c = pixels[row * m_Width + col];
								line[1 + col * 4] = c.r;
								line[2 + col * 4] = c.g;
								line[3 + col * 4] = c.b;
								line[4 + col * 4] = c.a;
							}
							z.Write(line, 0, line.Length);
						}
					}
					WriteChunk(png, "IDAT", raw.ToArray());
				}
				WriteChunk(png, "IEND", new byte[0]);
				return png.ToArray();
			}
		}

		// Reads an 8-bit, non-interlaced PNG (grey, RGB, grey+alpha or RGBA) and takes its size.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 33 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71) return false;
			int w = 0, h = 0, colorType = 0, bitDepth = 0, interlace = 0;
			MemoryStream idat = new MemoryStream();
			int pos = 8;
			while (pos + 8 <= data.Length)
			{
				int length = (int)ReadBigEndian(data, pos);
				string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
				int body = pos + 8;
				if (length < 0 || body + length > data.Length) return false;
				if (type == "IHDR")
				{
					w = (int)ReadBigEndian(data, body);
					h = (int)ReadBigEndian(data, body + 4);
					bitDepth = data[body + 8];
					colorType = data[body + 9];
					interlace = data[body + 12];
				}
				else if (type == "IDAT")
				{
					idat.Write(data, body, length);
				}
				else if (type == "IEND")
				{
					break;
				}
				pos = body + length + 4;
			}
			int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
			if (w <= 0 || h <= 0 || bitDepth != 8 || channels == 0 || interlace != 0) return false;
			int stride = w * channels;
			byte[] raw = new byte[(stride + 1) * h];
			try
			{
				idat.Position = 0;
				using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
				{
					int read = 0, n;
					while (read < raw.Length && (n = z.Read(raw, read, raw.Length - read)) > 0) read += n;
					if (read < raw.Length) return false;
				}
			}
			catch (InvalidDataException)
			{
				return false;
			}
			byte[] prev = new byte[stride];
			byte[] cur = new byte[stride];
			format = channels % 2 == 0 ? TextureFormat.RGBA32 : TextureFormat.RGB24;
			SetSize(w, h);
			for (int row = 0; row < h; row++)
			{
				int filter = raw[row * (stride + 1)];
				Array.Copy(raw, row * (stride + 1) + 1, cur, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int left = i >= channels ? cur[i - channels] : 0;
					int up = prev[i];
					int upLeft = i >= channels ? prev[i - channels] : 0;
					int add;
					switch (filter)
					{
						case 1: add = left; break;
						case 2: add = up; break;
						case 3: add = (left + up) / 2; break;
						case 4: add = Paeth(left, up, upLeft); break;
						default: add = 0; break;
					}
					cur[i] = (byte)(cur[i] + add);
				}
				int target = (h - 1 - row) * w;
				for (int col = 0; col < w; col++)
				{
					int i = col * channels;
					byte r, g, b, a = 255;
					if (channels <= 2) { r = g = b = cur[i]; if (channels == 2) a = cur[i + 1]; }
					else { r = cur[i]; g = cur[i + 1]; b = cur[i + 2]; if (channels == 4) a = cur[i + 3]; }
					pixels[target + col] = new Color32(r, g, b, a);
				}
				byte[] swap = prev; prev = cur; cur = swap;
			}
			return true;
		}

		private static int Paeth(int a, int b, int c)
		{
			int p = a + b - c;
			int pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			if (pa <= pb && pa <= pc) return a;
			return pb <= pc ? b : c;
		}

		private static void WriteChunk(Stream s, string type, byte[] body)
		{
			byte[] len = new byte[4];
			WriteBigEndian(len, 0, (uint)body.Length);
			s.Write(len, 0, 4);
			byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
			s.Write(typeBytes, 0, 4);
			s.Write(body, 0, body.Length);
			uint crc = Crc(Crc(0xFFFFFFFFu, typeBytes), body) ^ 0xFFFFFFFFu;
			byte[] crcBytes = new byte[4];
			WriteBigEndian(crcBytes, 0, crc);
			s.Write(crcBytes, 0, 4);
		}

		private static uint Crc(uint crc, byte[] bytes)
		{
			foreach (byte b in bytes)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
			return crc;
		}

		private static void WriteBigEndian(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static uint ReadBigEndian(byte[] buffer, int offset)
		{
			return (uint)(buffer[offset] << 24 | buffer[offset + 1] << 16 | buffer[offset + 2] << 8 | buffer[offset + 3]);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		public Bounds bounds
		{
			get
			{
				Vector2 size = rect.size / pixelsPerUnit;
				Vector2 center = (rect.size / 2f - pivot) / pixelsPerUnit;
				return new Bounds(center, size);
			}
		}

		// A blank sprite: no size, on a blank texture.
		public Sprite()
		{
			pixelsPerUnit = 100f;
			texture = new Texture2D();
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		// The pivot is given as a fraction of the rect and kept in pixels, as Unity does.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			if (texture == null) throw new ArgumentNullException("texture");
			Sprite sprite = new Sprite();
			sprite.texture = texture;
			sprite.rect = rect;
			sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			sprite.pixelsPerUnit = pixelsPerUnit;
			return sprite;
		}
	}
}
