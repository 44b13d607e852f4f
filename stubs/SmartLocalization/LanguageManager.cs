// Stand-in for SmartLocalization: LanguageManager, reading plain language files from Resources.
// Resources/Localization/languages.txt: one culture a line, "code|English name|native name|ltr" (or rtl; the English name is not read);
// the first line is the language loaded at start. Resources/Localization/Language_<code>.txt: "key=value"
// lines (split at the first '='), '#' starts a comment line, "\n" in a value is a line break.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager : MonoBehaviour
	{
		public const string LanguageListPath = "Localization/languages";
		public const string LanguageFilePrefix = "Localization/Language_";

		static LanguageManager instance;

		List<SmartCultureInfo> supportedCultures;
		Dictionary<string, string> textDatabase = new Dictionary<string, string>();
		SmartCultureInfo currentCulture;

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("LanguageManager");
					instance = go.AddComponent<LanguageManager>();
					instance.Initialize();
					DontDestroyOnLoad(go);
				}
				return instance;
			}
		}

		public SmartCultureInfo CurrentlyLoadedCulture
		{
			get { return currentCulture; }
		}

		public string LoadedLanguage
		{
			get { return currentCulture != null ? currentCulture.languageCode : null; }
		}

		void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}
			else if (instance != this)
			{
				Destroy(this);
				return;
			}
			Initialize();
		}

		void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}

		void Initialize()
		{
			if (supportedCultures != null)
			{
				return;
			}
			supportedCultures = new List<SmartCultureInfo>();
			TextAsset list = Resources.Load<TextAsset>(LanguageListPath);
			if (list == null)
			{
				Debug.LogError("LanguageManager: no language list at Resources/" + LanguageListPath);
				return;
			}
			foreach (string rawLine in list.text.Split('\n'))
			{
				string line = rawLine.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				string[] parts = line.Split('|');
				if (parts.Length < 3)
				{
					Debug.LogError("LanguageManager: bad language line: " + line);
					continue;
				}
				bool rtl = parts.Length > 3 && parts[3].Trim().Equals("rtl", StringComparison.OrdinalIgnoreCase);
				supportedCultures.Add(new SmartCultureInfo(parts[0].Trim(), parts[2].Trim(), rtl));
			}
			if (supportedCultures.Count > 0)
			{
				ChangeLanguage(supportedCultures[0]);
			}
		}

		public List<SmartCultureInfo> GetSupportedLanguages()
		{
			return new List<SmartCultureInfo>(supportedCultures);
		}

		SmartCultureInfo GetCultureInfo(string languageCode)
		{
			foreach (SmartCultureInfo culture in supportedCultures)
			{
				if (string.Equals(culture.languageCode, languageCode, StringComparison.OrdinalIgnoreCase))
				{
					return culture;
				}
			}
			return null;
		}

		public bool IsLanguageSupported(string languageCode)
		{
			return GetCultureInfo(languageCode) != null;
		}

		public void ChangeLanguage(SmartCultureInfo cultureInfo)
		{
			if (cultureInfo == null)
			{
				Debug.LogError("LanguageManager: ChangeLanguage with no culture");
				return;
			}
			ChangeLanguage(cultureInfo.languageCode);
		}

		public void ChangeLanguage(string languageCode)
		{
			SmartCultureInfo culture = GetCultureInfo(languageCode);
			if (culture == null)
			{
				Debug.LogError("LanguageManager: language not supported: " + languageCode);
				return;
			}
			TextAsset file = Resources.Load<TextAsset>(LanguageFilePrefix + culture.languageCode);
			if (file == null)
			{
				Debug.LogError("LanguageManager: no language file for " + culture.languageCode);
				return;
			}
			textDatabase = ParseLanguageFile(file.text);
			// No change event is raised after a language loads, unlike SmartLocalization's
			// LanguageManager, which notifies its OnChangeLanguage listeners.
			currentCulture = culture;
		}

		static Dictionary<string, string> ParseLanguageFile(string text)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			foreach (string rawLine in text.Split('\n'))
			{
				string line = rawLine.TrimEnd('\r');
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
				{
					continue;
				}
				int eq = line.IndexOf('=');
				if (eq <= 0)
				{
					continue;
				}
				result[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
			}
			return result;
		}

		public bool HasKey(string key)
		{
			return key != null && textDatabase.ContainsKey(key);
		}

		public string GetTextValue(string key)
		{
			string value;
			if (key != null && textDatabase.TryGetValue(key, out value))
			{
				return value;
			}
			Debug.LogError("LanguageManager: invalid key: " + key + " for language: " + LoadedLanguage);
			return null;
		}
	}
}
