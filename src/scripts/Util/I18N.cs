using System.Collections.Generic;
using Data;
using Newtonsoft.Json;
using UnityEngine;

namespace Util
{
    // The game's texts per language, from Resources/Texts ({ "GERMAN": { key: text }, "ENGLISH": { ... } }).
    public class I18N
    {
        private static I18N instance;
        public static I18N Instance => instance ??= new I18N();

        private readonly Dictionary<string, Dictionary<string, string>> texts;

        private I18N()
        {
            texts = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(
                Resources.Load<TextAsset>("Texts").text);
        }

        public string GetString(string key)
        {
            return GetString(key, Configuration.Instance.Settings.Language.ToString());
        }

        // a key without a text comes back as it is
        public string GetString(string key, string languageName)
        {
            if (texts.TryGetValue(languageName, out var language) && language.TryGetValue(key, out var text))
                return text;
            return key;
        }
    }
}
