// Stand-in for UnityEngine (engine stand-in): Texture, Texture2D (a pixel buffer, PNG in and out through BigGustave), RenderTexture and Sprite as blank art.
using System;
using BigGustave;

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
			PngBuilder png = PngBuilder.Create(m_Width, m_Height, true);
			for (int row = 0; row < m_Height; row++)
			{
				for (int col = 0; col < m_Width; col++)
				{
					Color32 c = pixels[row * m_Width + col];
					// PNG rows run top to bottom.
					png.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), col, m_Height - 1 - row);
				}
			}
			return png.Save(new PngBuilder.SaveOptions());
		}

		// Reads a PNG and takes its size; false when the data is no PNG it can read.
		public bool LoadImage(byte[] data)
		{
			Png png;
			try
			{
				png = Png.Open(data, (IChunkVisitor)null);
			}
			catch (Exception)
			{
				return false;
			}
			format = png.HasAlphaChannel ? TextureFormat.RGBA32 : TextureFormat.RGB24;
			SetSize(png.Width, png.Height);
			for (int row = 0; row < m_Height; row++)
			{
				for (int col = 0; col < m_Width; col++)
				{
					Pixel p = png.GetPixel(col, row);
					pixels[(m_Height - 1 - row) * m_Width + col] = new Color32(p.R, p.G, p.B, p.A);
				}
			}
			return true;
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
