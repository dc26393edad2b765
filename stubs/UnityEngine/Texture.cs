// Stand-in for Unity's Texture, Texture2D, TextureFormat, TextAsset and Font. A Texture2D is a plain holder of
// the image file bytes it was loaded from, its size read from their PNG or JPEG header; nothing is decoded or
// drawn. EncodeToPNG gives those bytes back when they are a PNG, otherwise a blank PNG of the texture's size.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		protected int w, h;

		public virtual int width { get { return w; } }
		public virtual int height { get { return h; } }
		public Vector2 texelSize { get { return new Vector2(1f / w, 1f / h); } }
	}

	public enum TextureFormat { RGB24, ARGB32, RGBA32 }

	public class Texture2D : Texture
	{
		byte[] image;

		public Texture2D(int width, int height)
		{
			w = width;
			h = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// Takes a PNG or JPEG file; the texture keeps it and takes its size. Other data leaves the texture as it was.
		public bool LoadImage(byte[] data)
		{
			int iw, ih;
			if (data == null || !ReadSize(data, out iw, out ih))
				return false;
			image = data;
			w = iw;
			h = ih;
			return true;
		}

		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			if (image != null && IsPng(image))
				return image;
			return BlankPng(w, h);
		}

		static bool IsPng(byte[] d)
		{
			return d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G';
		}

		static int BigEndian(byte[] d, int i, int n)
		{
			int v = 0;
			for (int k = 0; k < n; k++)
				v = (v << 8) | d[i + k];
			return v;
		}

		static bool ReadSize(byte[] d, out int iw, out int ih)
		{
			iw = ih = 0;
			if (IsPng(d))
			{
				iw = BigEndian(d, 16, 4);
				ih = BigEndian(d, 20, 4);
				return true;
			}
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
				return false;
			// JPEG: walk the segments up to a start-of-frame marker (C0-CF but C4, C8, CC).
			int i = 2;
			while (i + 9 < d.Length && d[i] == 0xFF)
			{
				int marker = d[i + 1];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					ih = BigEndian(d, i + 5, 2);
					iw = BigEndian(d, i + 7, 2);
					return true;
				}
				i += 2 + BigEndian(d, i + 2, 2);
			}
			return false;
		}

		// An 8-bit RGBA PNG of the given size, all pixels transparent black.
		static byte[] BlankPng(int pw, int ph)
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + pw * 4];
				for (int y = 0; y < ph; y++)
					z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			PutBigEndian(ihdr, 0, pw);
			PutBigEndian(ihdr, 4, ph);
			ihdr[8] = 8;
			ihdr[9] = 6;
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PutBigEndian(byte[] d, int i, int v)
		{
			d[i] = (byte)(v >> 24);
			d[i + 1] = (byte)(v >> 16);
			d[i + 2] = (byte)(v >> 8);
			d[i + 3] = (byte)v;
		}

		static void WriteChunk(Stream s, string type, byte[] body)
		{
			byte[] head = new byte[8];
			PutBigEndian(head, 0, body.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			crc = Crc(crc, head, 4, 4);
			crc = Crc(crc, body, 0, body.Length);
			byte[] tail = new byte[4];
			PutBigEndian(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}

		static uint Crc(uint crc, byte[] d, int start, int count)
		{
			for (int i = start; i < start + count; i++)
			{
				crc ^= d[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			return crc;
		}
	}

	public class TextAsset : Object
	{
		byte[] data;

		public TextAsset() : this(string.Empty) { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		public TextAsset(byte[] bytes) { data = bytes; }

		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public class Font : Object
	{
	}
}
