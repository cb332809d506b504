// Stand-in for Unity's WWW: done at once; a file (file:// or a full path) is read, any other address fails as offline.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		public WWW(string url)
		{
			string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : Path.IsPathRooted(url) ? url : null;
			if (path == null)
			{
				error = "offline";
			}
			else if (!File.Exists(path))
			{
				error = "file not found: " + path;
			}
			else
			{
				bytes = File.ReadAllBytes(path);
			}
		}

		public bool isDone
		{
			get { return true; }
		}

		public string error { get; }

		public byte[] bytes { get; } = new byte[0];

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public Texture2D texture
		{
			get
			{
				Texture2D texture = new Texture2D();
				texture.LoadImage(bytes);
				return texture;
			}
		}
	}
}
