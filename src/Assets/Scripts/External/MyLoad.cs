using System.Collections.Generic;
using UnityEngine;

// Loads the game's sprites from Resources, keeping them unless the caller says not to.
// Item and currency icons lie in Resources/icon/<name> (offer art in icon/offer/).
public static class MyLoad
{
	private const string ICON_PATH = "icon/";

	private static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

	public static Sprite sprite(string path, bool cache = true)
	{
		Sprite result;
		if (sprites.TryGetValue(path, out result) && result != null)
		{
			return result;
		}
		result = Resources.Load<Sprite>(path);
		if (cache && result != null)
		{
			sprites[path] = result;
		}
		return result;
	}

	public static Sprite GetIcon(string name, bool cache = true)
	{
		return sprite(ICON_PATH + name, cache);
	}

	public static Sprite GetIcon(Currency currency)
	{
		return GetIcon(currency.ToString());
	}
}
