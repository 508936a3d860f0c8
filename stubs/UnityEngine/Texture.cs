// Stand-in for Unity's Texture, Texture2D (a blank screen read back and written as a real PNG),
// WWW (http GET and file://) and Profiler (memory figures from the runtime).
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }
		byte[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			// Format and mipmap are ignored and the buffer is always three bytes per pixel, unlike
			// Unity, where the format sets the layout.
			pixels = new byte[width * height * 3];
		}

		/// <summary>The screen is blank: the pixels read back are black.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { Array.Clear(pixels, 0, pixels.Length); }
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = 0; y < height; y++)
			{
				raw.WriteByte(0);
				raw.Write(pixels, y * width * 3, width * 3);
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		internal static Texture2D FromPNG(byte[] data)
		{
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return null;
			return new Texture2D(data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]);
		}

		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[4];
			BigEndian(b, 0, data.Length);
			s.Write(b);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			data.CopyTo(body, 4);
			s.Write(body);
			BigEndian(b, 0, (int)Crc(body));
			s.Write(b);
		}

		static uint Crc(byte[] data)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte d in data)
			{
				c ^= d;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return ~c;
		}
	}

	/// <summary>A GET of the url, waited on by a coroutine until isDone.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<(byte[] bytes, string error)> request;
		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			request = url.StartsWith("file://") ? Task.FromResult(ReadFile(url.Substring(7))) : Get(url);
		}

		static (byte[], string) ReadFile(string path)
		{
			return File.Exists(path) ? (File.ReadAllBytes(path), null) : ((byte[])null, "Couldn't open file " + path);
		}

		static async Task<(byte[], string)> Get(string url)
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(url))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync();
					return response.IsSuccessStatusCode ? (body, null) : (body, (int)response.StatusCode + " " + response.ReasonPhrase);
				}
			}
			catch (Exception e)
			{
				return (null, e.Message);
			}
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string error { get { return request.Result.error; } }
		public byte[] bytes { get { return request.Result.bytes; } }
		public string text { get { return bytes == null ? string.Empty : System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return bytes == null ? null : Texture2D.FromPNG(bytes); } }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	public static class Profiler
	{
		public static long GetMonoHeapSize() { return GC.GetGCMemoryInfo().HeapSizeBytes; }
		public static long GetMonoUsedSize() { return GC.GetTotalMemory(false); }
		public static long GetTotalAllocatedMemory() { return GC.GetTotalAllocatedBytes(); }
		public static long GetTotalReservedMemory() { return Process.GetCurrentProcess().WorkingSet64; }
		public static long GetTotalUnusedReservedMemory() { return Math.Max(0, Process.GetCurrentProcess().WorkingSet64 - GC.GetTotalMemory(false)); }
	}
}
