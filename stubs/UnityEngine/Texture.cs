// Stand-in for the Unity engine (assembly UnityEngine), written from the project's callers:
// textures. Texture2D holds real pixels (rows bottom-up, as in the engine); images are read and
// written through System.Drawing. Render textures and the web camera give blank pixels.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12,
		RGBA4444 = 13,
		BGRA32 = 14
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp,
		Mirror,
		MirrorOnce
	}

	public class Texture : Object
	{
		internal int texWidth;
		internal int texHeight;
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
		public int anisoLevel = 1;

		public int width
		{
			get { return texWidth; }
		}

		public int height
		{
			get { return texHeight; }
		}
	}

	// A pixel store shared by Texture2D and RenderTexture: index y * width + x, row 0 at the bottom.
	internal static class PixelOps
	{
		internal static Color32[] Blank(int w, int h)
		{
			return new Color32[Math.Max(0, w) * Math.Max(0, h)];
		}

		internal static void Fill(Color32[] pixels, Color32 c)
		{
			for (int i = 0; i < pixels.Length; i++) pixels[i] = c;
		}
	}

	public class Texture2D : Texture
	{
		internal Color32[] pixels;
		TextureFormat textureFormat;
		bool mipChain;

		public Texture2D(int _width, int _height) : this(_width, _height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int _width, int _height, TextureFormat _format, bool _mipmap)
		{
			if (_width < 0 || _height < 0) throw new ArgumentException("Texture has out of range width / height");
			texWidth = _width;
			texHeight = _height;
			textureFormat = _format;
			mipChain = _mipmap;
			pixels = PixelOps.Blank(_width, _height);
		}

		public Texture2D(int _width, int _height, TextureFormat _format, bool _mipmap, bool _linear) : this(_width, _height, _format, _mipmap)
		{
		}

		public TextureFormat format
		{
			get { return textureFormat; }
		}

		internal override Object CloneAsset()
		{
			Texture2D copy = (Texture2D)base.CloneAsset();
			copy.pixels = (Color32[])pixels.Clone();
			return copy;
		}

		internal override void OnDestroyObject()
		{
			base.OnDestroyObject();
			pixels = new Color32[0];
		}

		// ---- pixels ----

		int WrapCoord(int v, int size)
		{
			if (size <= 0) return 0;
			if (wrapMode == TextureWrapMode.Repeat) { v %= size; if (v < 0) v += size; return v; }
			return v < 0 ? 0 : (v >= size ? size - 1 : v);
		}

		public Color GetPixel(int x, int y)
		{
			if (pixels.Length == 0) return new Color(0f, 0f, 0f, 0f);
			return pixels[WrapCoord(y, texHeight) * texWidth + WrapCoord(x, texWidth)];
		}

		public Color GetPixelBilinear(float u, float v)
		{
			if (pixels.Length == 0) return new Color(0f, 0f, 0f, 0f);
			float fx = u * texWidth - 0.5f, fy = v * texHeight - 0.5f;
			int x0 = Mathf.FloorToInt(fx), y0 = Mathf.FloorToInt(fy);
			float tx = fx - x0, ty = fy - y0;
			Color c00 = GetPixel(x0, y0), c10 = GetPixel(x0 + 1, y0), c01 = GetPixel(x0, y0 + 1), c11 = GetPixel(x0 + 1, y0 + 1);
			return Color.LerpUnclamped(Color.LerpUnclamped(c00, c10, tx), Color.LerpUnclamped(c01, c11, tx), ty);
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= texWidth || y >= texHeight) return;
			pixels[y * texWidth + x] = color;
		}

		public Color[] GetPixels()
		{
			Color[] result = new Color[pixels.Length];
			for (int i = 0; i < pixels.Length; i++) result[i] = pixels[i];
			return result;
		}

		/// <summary>
		/// The mip level is ignored, so every level gives the full-size pixel array; Unity returns
		/// the smaller array of the requested mip level.
		/// </summary>
		public Color[] GetPixels(int miplevel)
		{
			return GetPixels();
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || x + blockWidth > texWidth || y + blockHeight > texHeight)
				throw new ArgumentException("Texture rectangle is out of bounds");
			Color[] result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					result[j * blockWidth + i] = pixels[(y + j) * texWidth + x + i];
			return result;
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel)
		{
			return GetPixels(x, y, blockWidth, blockHeight);
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])pixels.Clone();
		}

		/// <summary>
		/// As with GetPixels, the mip level is ignored here, while Unity returns the pixels of that
		/// level.
		/// </summary>
		public Color32[] GetPixels32(int miplevel)
		{
			return GetPixels32();
		}

		public void SetPixels(Color[] colors)
		{
			if (colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			for (int i = 0; i < pixels.Length; i++) pixels[i] = colors[i];
		}

		/// <summary>
		/// Only level 0 is written and any other level is silently skipped, whereas Unity writes
		/// the pixels of the given mip level.
		/// </summary>
		public void SetPixels(Color[] colors, int miplevel)
		{
			if (miplevel == 0) SetPixels(colors);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (x < 0 || y < 0 || x + blockWidth > texWidth || y + blockHeight > texHeight)
				throw new ArgumentException("Texture rectangle is out of bounds");
			if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					pixels[(y + j) * texWidth + x + i] = colors[j * blockWidth + i];
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
		{
			if (miplevel == 0) SetPixels(x, y, blockWidth, blockHeight, colors);
		}

		public void SetPixels32(Color32[] colors)
		{
			if (colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, pixels, pixels.Length);
		}

		public void SetPixels32(Color32[] colors, int miplevel)
		{
			if (miplevel == 0) SetPixels32(colors);
		}

		public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
		{
			if (x < 0 || y < 0 || x + blockWidth > texWidth || y + blockHeight > texHeight)
				throw new ArgumentException("Texture rectangle is out of bounds");
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(colors, j * blockWidth, pixels, (y + j) * texWidth + x, blockWidth);
		}

		// The pixels are used as they are set; nothing is uploaded.
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		// New size; the content is not kept.
		public bool Resize(int _width, int _height)
		{
			texWidth = _width;
			texHeight = _height;
			pixels = PixelOps.Blank(_width, _height);
			return true;
		}

		public bool Resize(int _width, int _height, TextureFormat _format, bool _hasMipMap)
		{
			textureFormat = _format;
			mipChain = _hasMipMap;
			return Resize(_width, _height);
		}

		// Copies a rectangle of the active render target (bottom-left origin) into this texture.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			ReadPixels(source, destX, destY, true);
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			RenderTexture rt = RenderTexture.active;
			int sw = rt != null ? rt.width : Screen.width;
			int sh = rt != null ? rt.height : Screen.height;
			// With no active render texture the screen has no pixel store in this stub, so every
			// read from it comes back opaque black; Unity copies what is actually on the screen.
			Color32[] src = rt != null ? rt.Pixels : null;
			int sx = (int)source.x, sy = (int)source.y;
			for (int j = 0; j < (int)source.height; j++)
			{
				for (int i = 0; i < (int)source.width; i++)
				{
					int dx = destX + i, dy = destY + j, px = sx + i, py = sy + j;
					if (dx < 0 || dy < 0 || dx >= texWidth || dy >= texHeight) continue;
					Color32 c = new Color32(0, 0, 0, 255);
					if (src != null && px >= 0 && py >= 0 && px < sw && py < sh) c = src[py * sw + px];
					pixels[dy * texWidth + dx] = c;
				}
			}
		}

		// ---- image files ----

		// Reads a PNG or JPG (any format System.Drawing reads); the texture takes the image's size.
		public bool LoadImage(byte[] data)
		{
			return LoadImage(data, false);
		}

		/// <summary>
		/// markNonReadable is ignored, so the pixels stay readable afterwards; in Unity a true
		/// value drops the CPU-side copy of the image.
		/// </summary>
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			if (data == null || data.Length == 0) return false;
			try
			{
				using (MemoryStream ms = new MemoryStream(data))
				using (Image img = Image.FromStream(ms))
				using (Bitmap bmp = new Bitmap(img.Width, img.Height, PixelFormat.Format32bppArgb))
				{
					using (Graphics g = Graphics.FromImage(bmp))
					{
						g.Clear(System.Drawing.Color.Transparent);
						g.DrawImage(img, 0, 0, img.Width, img.Height);
					}
					bool hasAlpha = (img.PixelFormat & PixelFormat.Alpha) != 0 || (img.PixelFormat & PixelFormat.PAlpha) != 0 || img.RawFormat.Equals(ImageFormat.Png);
					FromBitmap(bmp);
					textureFormat = hasAlpha ? TextureFormat.ARGB32 : TextureFormat.RGB24;
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		void FromBitmap(Bitmap bmp)
		{
			int w = bmp.Width, h = bmp.Height;
			BitmapData bd = bmp.LockBits(new System.Drawing.Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			byte[] raw = new byte[bd.Stride * h];
			Marshal.Copy(bd.Scan0, raw, 0, raw.Length);
			int stride = bd.Stride;
			bmp.UnlockBits(bd);
			texWidth = w;
			texHeight = h;
			pixels = new Color32[w * h];
			for (int y = 0; y < h; y++)
			{
				int row = (h - 1 - y) * stride;
				for (int x = 0; x < w; x++)
				{
					int o = row + x * 4;
					// BGRA in memory
					pixels[y * w + x] = new Color32(raw[o + 2], raw[o + 1], raw[o], raw[o + 3]);
				}
			}
		}

		Bitmap ToBitmap(bool withAlpha)
		{
			int w = Math.Max(1, texWidth), h = Math.Max(1, texHeight);
			Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			BitmapData bd = bmp.LockBits(new System.Drawing.Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			byte[] raw = new byte[bd.Stride * h];
			for (int y = 0; y < texHeight; y++)
			{
				int row = (h - 1 - y) * bd.Stride;
				for (int x = 0; x < texWidth; x++)
				{
					Color32 c = pixels[y * texWidth + x];
					int o = row + x * 4;
					raw[o] = c.b; raw[o + 1] = c.g; raw[o + 2] = c.r; raw[o + 3] = withAlpha ? c.a : (byte)255;
				}
			}
			Marshal.Copy(raw, 0, bd.Scan0, raw.Length);
			bmp.UnlockBits(bd);
			return bmp;
		}

		public byte[] EncodeToPNG()
		{
			bool alpha = textureFormat != TextureFormat.RGB24 && textureFormat != TextureFormat.RGB565 && textureFormat != TextureFormat.DXT1;
			using (Bitmap bmp = ToBitmap(alpha))
			using (MemoryStream ms = new MemoryStream())
			{
				bmp.Save(ms, ImageFormat.Png);
				return ms.ToArray();
			}
		}

		public byte[] EncodeToJPG()
		{
			return EncodeToJPG(75);
		}

		public byte[] EncodeToJPG(int quality)
		{
			using (Bitmap bmp32 = ToBitmap(false))
			using (Bitmap bmp = bmp32.Clone(new System.Drawing.Rectangle(0, 0, bmp32.Width, bmp32.Height), PixelFormat.Format24bppRgb))
			using (MemoryStream ms = new MemoryStream())
			{
				ImageCodecInfo jpeg = null;
				foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
					if (codec.FormatID == ImageFormat.Jpeg.Guid) jpeg = codec;
				if (jpeg == null)
				{
					bmp.Save(ms, ImageFormat.Jpeg);
				}
				else
				{
					using (EncoderParameters ps = new EncoderParameters(1))
					{
						ps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Mathf.Clamp(quality, 1, 100));
						bmp.Save(ms, jpeg, ps);
					}
				}
				return ms.ToArray();
			}
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		Color32[] pixels;
		public int depth;
		bool created;

		public RenderTexture(int _width, int _height, int _depth)
		{
			texWidth = _width;
			texHeight = _height;
			depth = _depth;
		}

		public new int width
		{
			get { return texWidth; }
			set { if (texWidth != value) { texWidth = value; pixels = null; } }
		}

		public new int height
		{
			get { return texHeight; }
			set { if (texHeight != value) { texHeight = value; pixels = null; } }
		}

		// blank until a camera clears it
		internal Color32[] Pixels
		{
			get
			{
				if (pixels == null || pixels.Length != texWidth * texHeight) pixels = PixelOps.Blank(texWidth, texHeight);
				return pixels;
			}
		}

		/// <summary>
		/// Only a flag is set here; Unity allocates the GPU surface, while in this stub the pixels
		/// stay blank either way.
		/// </summary>
		public bool Create()
		{
			created = true;
			return true;
		}

		public bool IsCreated()
		{
			return created;
		}

		public void Release()
		{
			created = false;
			pixels = null;
		}

		internal override void OnDestroyObject()
		{
			base.OnDestroyObject();
			pixels = null;
			if (ReferenceEquals(active, this)) active = null;
		}
	}

	// The machine's camera: one device whose frames are blank.
	public class WebCamTexture : Texture
	{
		public string deviceName = string.Empty;
		public int requestedWidth;
		public int requestedHeight;
		public float requestedFPS;
		bool playing;
		Color32[] frame = new Color32[0];

		public WebCamTexture() { }
		public WebCamTexture(string _deviceName) { deviceName = _deviceName; }
		public WebCamTexture(int _requestedWidth, int _requestedHeight) { requestedWidth = _requestedWidth; requestedHeight = _requestedHeight; }
		public WebCamTexture(int _requestedWidth, int _requestedHeight, int _requestedFPS) : this(_requestedWidth, _requestedHeight) { requestedFPS = _requestedFPS; }
		public WebCamTexture(string _deviceName, int _requestedWidth, int _requestedHeight) : this(_requestedWidth, _requestedHeight) { deviceName = _deviceName; }
		public WebCamTexture(string _deviceName, int _requestedWidth, int _requestedHeight, int _requestedFPS) : this(_deviceName, _requestedWidth, _requestedHeight) { requestedFPS = _requestedFPS; }

		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// Fixed at 0 in this stub; Unity reports the rotation of the camera's image.
		/// </summary>
		public int videoRotationAngle { get { return 0; } }

		public void Play()
		{
			if (string.IsNullOrEmpty(deviceName)) deviceName = "Camera";
			texWidth = requestedWidth > 0 ? requestedWidth : 640;
			texHeight = requestedHeight > 0 ? requestedHeight : 480;
			frame = PixelOps.Blank(texWidth, texHeight);
			// Each frame is solid opaque black here, while Unity fills the texture from the
			// camera's video.
			PixelOps.Fill(frame, new Color32(0, 0, 0, 255));
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		public Color GetPixel(int x, int y)
		{
			if (x < 0 || y < 0 || x >= texWidth || y >= texHeight) return Color.black;
			return frame[y * texWidth + x];
		}

		public Color[] GetPixels()
		{
			Color[] result = new Color[frame.Length];
			for (int i = 0; i < frame.Length; i++) result[i] = frame[i];
			return result;
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])frame.Clone();
		}

		public Color32[] GetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length < frame.Length) return GetPixels32();
			Array.Copy(frame, colors, frame.Length);
			return colors;
		}
	}
}
