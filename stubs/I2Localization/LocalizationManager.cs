// Stand-in for I2 Localization (I2.Loc): languages and term translations, read from the game's data file
// Data/Localization.json next to the program (languages in order, and terms as [key, language, text]); the chosen
// language is kept in PlayerPrefs, as the library does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static List<(string name, string code)> languages;
        static Dictionary<string, Dictionary<string, string>> terms;
        static string currentLanguage;
        const string SavedLanguageKey = "I2 Language";

        static LocalizationManager() => FrameLoop.Resetting += () => currentLanguage = null;

        /// <summary>The language in use, kept in PlayerPrefs when set: at start the saved one, else the system
        /// language when the data has it, else the first language.</summary>
        public static string CurrentLanguage
        {
            get { Load(); return currentLanguage ??= StartLanguage(); }
            set
            {
                Load();
                if (!languages.Any(l => l.name == value)) return;
                currentLanguage = value;
                PlayerPrefs.SetString(SavedLanguageKey, value);
            }
        }

        static string StartLanguage()
        {
            var saved = PlayerPrefs.GetString(SavedLanguageKey, "");
            var system = Application.systemLanguage.ToString();
            return languages.Any(l => l.name == saved) ? saved : languages.Any(l => l.name == system) ? system : languages.FirstOrDefault().name;
        }

        public static string CurrentLanguageCode => CurrentLanguage == null ? "" : languages.First(l => l.name == currentLanguage).code;

        public static List<string> GetAllLanguages(bool SkipDisabled = true) { Load(); return languages.Select(l => l.name).ToList(); }

        /// <summary>The categories of the terms: the part of a term before its last '/', "Default" for a term without one.</summary>
        public static List<string> GetCategories()
        {
            Load();
            return terms.Keys.Select(t => t.LastIndexOf('/') < 0 ? "Default" : t.Substring(0, t.LastIndexOf('/'))).Distinct().OrderBy(c => c, StringComparer.Ordinal).ToList();
        }

        /// <summary>The term's text in the current language; when that language has none, another language's text
        /// (same language code first, then in language order). A term that doesn't exist gives null.</summary>
        public static string GetTranslation(string Term)
        {
            Load();
            if (Term == null || !terms.TryGetValue(Term, out var texts)) return null;
            if (CurrentLanguage != null && texts.TryGetValue(currentLanguage, out var text)) return text;
            var code = CurrentLanguageCode.Split('-')[0];
            var fallback = languages.OrderBy(l => l.code.Split('-')[0] == code ? 0 : 1).FirstOrDefault(l => texts.ContainsKey(l.name));
            return fallback.name == null ? null : texts[fallback.name];
        }

        static void Load()
        {
            if (languages != null) return;
            languages = new List<(string, string)>();
            terms = new Dictionary<string, Dictionary<string, string>>();
            var path = Path.Combine(AppContext.BaseDirectory, "Data", "Localization.json");
            if (!File.Exists(path)) { Debug.LogError("Localization data not found: " + path); return; }
            var data = JObject.Parse(File.ReadAllText(path));
            foreach (var l in data["languages"]) languages.Add(((string)l["name"], (string)l["code"]));
            foreach (var t in data["terms"])
            {
                string key = (string)t[0], language = (string)t[1], text = (string)t[2];
                if (!terms.TryGetValue(key, out var texts)) terms[key] = texts = new Dictionary<string, string>();
                if (!string.IsNullOrEmpty(text)) texts[language] = text;
            }
        }
    }
}
