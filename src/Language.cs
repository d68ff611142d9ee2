using UnityEngine;

// The game's texts. Each shipped language is a strings file Resources/Languages/<code>.json holding
// one JSON object of key to text; the chosen language is kept in PlayerPrefs. English is the one
// shipped.
public static class Language
{
	private static readonly string[] Languages = { "en" };

	private static JSON Strings;

	// The text for the key in the current language; the key itself when there is none.
	public static string Get(string key)
	{
		if (Strings == null)
		{
			LoadStrings();
		}
		return Strings.ToString(key) ?? key;
	}

	public static string[] GetLanguages()
	{
		return Languages;
	}

	public static string CurrentLanguage()
	{
		return PlayerPrefs.GetString("kLanguageCode", "en");
	}

	public static string LanguageCodeToName(string languageCode)
	{
		return languageCode == "en" ? "English" : languageCode;
	}

	public static void SwitchLanguage(string languageCode)
	{
		PlayerPrefs.SetString("kLanguageCode", languageCode);
		PlayerPrefs.Save();
		LoadStrings();
	}

	private static void LoadStrings()
	{
		TextAsset asset = (TextAsset)Resources.Load("Languages/" + CurrentLanguage(), typeof(TextAsset));
		Strings = new JSON(asset.text);
	}
}
