// Stand-in for the native share plug-in (the phone's share sheet): plain, keeps what was shared and answers at once that it was
// shared, through the caller's listener.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NativeShare
{
	public class Post
	{
		public string Header;
		public string Text;
		public Texture2D Image;
	}

	public static readonly List<Post> Shared = new List<Post>();

	static NativeShare()
	{
		EngineLoop.Resetting += Shared.Clear;
	}

	public static void Share(string header, string text, Texture2D image, Action<bool, string> answer)
	{
		Shared.Add(new Post { Header = header, Text = text, Image = image });
		answer(true, "Share");
	}
}
