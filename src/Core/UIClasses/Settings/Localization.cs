using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

// The game's texts in the chosen language, read from Resources/data/localization:
// <localization><text key="#Ok" English="OK" Russian="..."/></localization>, one attribute per language.
// A text missing in the language falls back to English; a key missing altogether is shown as it is.
public class Localization
{
    private const string DEFAULT_LANG = "English";
    private const string PATH = "data/localization";

    private static Localization _instance;

    public static Localization instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Localization();
                _instance.Load(MyGameManager.language);
            }
            return _instance;
        }
    }

    private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

    // the language's name, as the flag sprites of PanelSettings are named
    public string Lang { get; private set; }

    public static string GetText(string key)
    {
        if (key == null)
            return string.Empty;
        string text;
        return instance.texts.TryGetValue(key, out text) ? text : key;
    }

    public void SetLanguage(string lang, bool save = false)
    {
        if (save)
            MyGameManager.language = lang;
        Load(lang);
        Events.instance.Raise(new EventSetLang());
    }

    private void Load(string lang)
    {
        Lang = lang;
        texts.Clear();
        ReadTexts(PATH, lang, texts);
    }

    // NewsLocalization's file has the same shape
    public static void ReadTexts(string path, string lang, Dictionary<string, string> texts)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
            return;
        foreach (XElement element in XDocument.Parse(asset.text).Root.Elements("text"))
        {
            XAttribute key = element.Attribute("key");
            XAttribute text = element.Attributes().FirstOrDefault(a => a.Name.LocalName == lang) ?? element.Attribute(DEFAULT_LANG);
            if (key != null && text != null)
                texts[key.Value] = text.Value;
        }
    }
}
