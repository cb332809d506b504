// The host: plays Unity's part for the game's scripts. It registers the scenes, loads the first one
// ("Logo", as the build settings would) and runs frames at the engine stand-in's fixed step, taking
// the player's taps as lines on standard input: tap NAME, drag FROM TO, hold NAME DX DY SECONDS, set NAME VALUE, wait SECONDS,
// screen; the end of input closes the app.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Scenes.Register();
			SceneManager.LoadScene("Logo");
			EngineLoop.Run(1f);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0 || words[0].StartsWith("#"))
				{
					continue;
				}
				var argument = words.Length > 1 ? words[1].Trim() : "";
				try
				{
					Console.WriteLine(Player.Do(words[0], argument));
				}
				catch (Exception e)
				{
					Console.WriteLine("error: " + e.Message);
				}
			}
			Player.Close();
		}
	}
}
