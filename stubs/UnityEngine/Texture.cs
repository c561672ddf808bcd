// Stand-in for UnityEngine's textures: Texture2D and RenderTexture keep real RGBA pixels, row 0
// at the bottom as in Unity; PNG and JPG go through StbImageWriteSharp and StbImageSharp.
using System;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, DXT1 = 10 }

	public class Texture : Object
	{
		internal Color[] pixels = new Color[0];
		public int width { get; internal set; }
		public int height { get; internal set; }

		internal void Allocate(int w, int h)
		{
			width = w;
			height = h;
			pixels = new Color[w * h];
		}
	}

	public class RenderTexture : Texture
	{
		static RenderTexture() { StandIn.OnReset += () => active = null; }

		public static RenderTexture active { get; set; }

		/// <summary>
		/// The depth argument is ignored, and no depth buffer is kept.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { Allocate(width, height); }
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			format = textureFormat;
			Allocate(width, height);
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
		}

		/// <summary>
		/// The mip level is ignored because there is only one level of pixels, so every level gives
		/// the full-size image, unlike in Unity.
		/// </summary>
		public Color[] GetPixels(int miplevel = 0) { return (Color[])pixels.Clone(); }

		public void SetPixels(Color[] colors, int miplevel = 0)
		{
			Array.Copy(colors, pixels, pixels.Length);
		}

		// No GPU copy to update: the pixels are already the texture's.
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

		// Copies source (bottom-left origin) from RenderTexture.active to (destX, destY).
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			RenderTexture rt = RenderTexture.active;
			if (rt == null) { Debug.LogError("ReadPixels: no active render texture to read from"); return; }
			int sx = (int)source.x, sy = (int)source.y;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (sx + x >= 0 && sy + y >= 0 && sx + x < rt.width && sy + y < rt.height)
						SetPixel(destX + x, destY + y, rt.pixels[(sy + y) * rt.width + sx + x]);
		}

		int Channels { get { return format == TextureFormat.RGB24 || format == TextureFormat.DXT1 ? 3 : 4; } }

		byte[] TopDownBytes(int n)
		{
			var data = new byte[width * height * n];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * n;
					data[i] = ToByte(c.r); data[i + 1] = ToByte(c.g); data[i + 2] = ToByte(c.b);
					if (n == 4) data[i + 3] = ToByte(c.a);
				}
			return data;
		}

		static byte ToByte(float f) { return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f); }

		static StbImageWriteSharp.ColorComponents Comps(int n)
		{
			return n == 3 ? StbImageWriteSharp.ColorComponents.RedGreenBlue : StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha;
		}

		public byte[] EncodeToPNG()
		{
			var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(TopDownBytes(Channels), width, height, Comps(Channels), ms);
			return ms.ToArray();
		}

		public byte[] EncodeToJPG(int quality = 75)
		{
			var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WriteJpg(TopDownBytes(3), width, height, Comps(3), ms, quality);
			return ms.ToArray();
		}

		// Replaces size and pixels with the decoded image; false when the bytes are no PNG or JPG.
		public bool LoadImage(byte[] data, bool markNonReadable = false)
		{
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			// Any decoded image becomes RGBA32 here, while Unity loads a JPG as RGB24.
			format = TextureFormat.RGBA32;
			Allocate(img.Width, img.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int i = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
				}
			return true;
		}
	}
}
