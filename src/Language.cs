using System.Collections.Generic;
using UnityEngine;

// The game's texts. Each shipped language is a strings file Resources/Languages/<code>.json holding
// one JSON object of key to text; the chosen language is kept in PlayerPrefs.
public static class Language {

	public const string KLanguagesFolder = "Languages/";
	public const string KLanguagePrefsKey = "kLanguageCode";
	public const string KDefaultLanguage = "en";

	private static readonly string[] Languages = { "en" };

	private static string LoadedLanguage;
	private static JSON Strings;

	// The text for the key in the current language; the key itself when there is none.
	public static string Get(string key) {
		string language = CurrentLanguage();
		if (Strings == null || LoadedLanguage != language) {
			LoadStrings(language);
		}
		string text = Strings.ToString(key);
		if (text == null) {
			return key;
		}
		return text;
	}

	public static string[] GetLanguages() {
		return Languages;
	}

	public static string CurrentLanguage() {
		string language = PlayerPrefs.GetString(KLanguagePrefsKey, KDefaultLanguage);
		if (System.Array.IndexOf(Languages, language) < 0) {
			return KDefaultLanguage;
		}
		return language;
	}

	public static string LanguageCodeToName(string languageCode) {
		switch (languageCode) {
		case "en":
			return "English";
		default:
			return languageCode;
		}
	}

	public static void SwitchLanguage(string languageCode) {
		PlayerPrefs.SetString(KLanguagePrefsKey, languageCode);
		PlayerPrefs.Save();
		LoadStrings(CurrentLanguage());
	}

	private static void LoadStrings(string language) {
		TextAsset asset = (TextAsset)Resources.Load(KLanguagesFolder + language, typeof(TextAsset));
		if (asset == null) {
			Debug.LogError("***Language*** strings file not found: " + language);
			Strings = new JSON();
		} else {
			Strings = new JSON(asset.text);
		}
		LoadedLanguage = language;
	}
}
