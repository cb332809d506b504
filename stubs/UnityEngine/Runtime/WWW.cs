// Stand-in for Unity's WWW: done at once; a file (file:// or a full path) is read, an http(s) address is answered from the files
// served under stubs/UnityEngine/Web/<host>/<path> (copied beside the build; the query is ignored), any other address fails as
// offline; with offline set (a test's own switch) every address but a file fails.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		public static bool offline;

		static WWW()
		{
			EngineLoop.Resetting += () => offline = false;
		}

		public WWW(string url)
		{
			string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : Path.IsPathRooted(url) ? url : Served(url);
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

		static string Served(string url)
		{
			if (offline || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || !uri.Scheme.StartsWith("http", StringComparison.Ordinal))
			{
				return null;
			}
			return Path.Combine(AppContext.BaseDirectory, "Web", uri.Host, uri.AbsolutePath.TrimStart('/'));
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
