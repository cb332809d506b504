// Stand-in for Unity's textures and sprites: sizes and pixels kept in memory (blank until set); PNG bytes written and their size read back.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat
	{
		RGB24 = 3
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D() : this(2, 2)
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
		{
		}

		public Color[] GetPixels(int miplevel = 0)
		{
			// Mip levels here are point samples of the full image: level 1 of a 4x4 texture reads
			// pixels (0,0), (2,0), (0,2) and (2,2), where Unity reads the mip level it stores.
			int w = Math.Max(1, width >> miplevel), h = Math.Max(1, height >> miplevel);
			Color[] result = new Color[w * h];
			if (pixels != null)
			{
				for (int y = 0; y < h; y++)
				{
					for (int x = 0; x < w; x++)
					{
						result[y * w + x] = pixels[(y << miplevel) * width + (x << miplevel)];
					}
				}
			}
			return result;
		}

		public void SetPixels(Color[] colors)
		{
			// An array of the wrong size is cut or padded with blank pixels here, where Unity
			// rejects an array smaller than the texture.
			pixels = new Color[width * height];
			Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
		}

		// Nothing is drawn here, so the pixels read stay blank.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
		}

		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			byte[] raw = new byte[(width * 4 + 1) * height];
			if (pixels != null)
			{
				for (int y = 0; y < height; y++)
				{
					int row = (height - 1 - y) * (width * 4 + 1) + 1;
					for (int x = 0; x < width; x++)
					{
						Color c = pixels[y * width + x];
						raw[row + x * 4] = ToByte(c.r);
						raw[row + x * 4 + 1] = ToByte(c.g);
						raw[row + x * 4 + 2] = ToByte(c.b);
						raw[row + x * 4 + 3] = ToByte(c.a);
					}
				}
			}
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Fastest, true))
			{
				z.Write(raw, 0, raw.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// No JPEG codec here: the same PNG bytes, which LoadImage reads back as well.
		public byte[] EncodeToJPG(int quality)
		{
			return EncodeToPNG();
		}

		// Takes a PNG's size from its header; the pixels stay blank.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0)
			{
				return false;
			}
			// Data that is not a PNG leaves the size as it was and still returns true; Unity
			// returns false for bytes it cannot decode.
			if (data.Length >= 24 && data[0] == 137 && data[1] == 80 && data[2] == 78 && data[3] == 71)
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			}
			pixels = null;
			return true;
		}

		static byte ToByte(float v)
		{
			return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
		}

		static void BigEndian(byte[] buffer, int at, int value)
		{
			buffer[at] = (byte)(value >> 24);
			buffer[at + 1] = (byte)(value >> 16);
			buffer[at + 2] = (byte)(value >> 8);
			buffer[at + 3] = (byte)value;
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
			data.CopyTo(body, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			byte[] number = new byte[4];
			BigEndian(number, 0, data.Length);
			png.Write(number, 0, 4);
			png.Write(body, 0, body.Length);
			BigEndian(number, 0, (int)~crc);
			png.Write(number, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
		}
	}
}
