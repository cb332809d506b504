using System.Collections.Generic;

// The news texts (a news' name, title and text are keys) in the current language, read from
// Resources/data/news_localization, shaped as data/localization. Kept until the language changes (Clear).
public static class NewsLocalization
{
    private const string PATH = "data/news_localization";

    private static Dictionary<string, string> texts;

    public static string GetText(string key)
    {
        if (key == null)
            return string.Empty;
        if (texts == null)
        {
            var read = new Dictionary<string, string>();
            Localization.ReadTexts(PATH, Localization.instance.Lang, read);
            texts = read;
        }
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }

    public static void Clear()
    {
        texts = null;
    }
}
