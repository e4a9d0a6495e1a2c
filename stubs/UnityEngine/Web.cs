// Stand-in for the Unity engine (UnityEngine.dll): textures and downloads. A texture keeps the PNG
// bytes it was loaded from and the size they give; nothing is decoded or drawn.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		private byte[] png;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Takes the size from the PNG header; false, with nothing changed, for bytes that are not a PNG.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
			{
				return false;
			}
			png = data;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}

		public byte[] EncodeToPNG() { return png; }
	}

	/// <summary>Downloads a file:// or http(s):// address in the background; a coroutine that yields it waits until it is done.</summary>
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient();
		private readonly Task<byte[]> download;

		public WWW(string url)
		{
			Uri uri = new Uri(url);
			download = uri.IsFile ? Task.Run(() => File.ReadAllBytes(uri.LocalPath)) : client.GetByteArrayAsync(uri);
		}

		public bool isDone { get { return download.IsCompleted; } }

		/// <summary>The downloaded image, or null when the download failed or gave no PNG.</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D image = new Texture2D(0, 0, TextureFormat.RGB24, false);
				return download.IsCompletedSuccessfully && image.LoadImage(download.Result) ? image : null;
			}
		}
	}
}
