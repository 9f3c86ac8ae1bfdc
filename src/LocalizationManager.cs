/*
 * The strings table is read into a dictionary on the first Localize call, and every later lookup
 * comes from that dictionary. A key listed twice keeps its last text. The args overload runs the
 * found text through string.Format, so {0} in a text takes the first argument.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TORVORO.Localization
{
    /// <summary>
    /// Texts by key from the table Resources/strings; an unknown key is its own text.
    /// </summary>
    public static class LocalizationManager
    {
        static Dictionary<string, string> texts;

        public static string Localize(string key)
        {
            if (texts == null)
            {
                texts = new Dictionary<string, string>();
                foreach (Entry entry in JsonUtility.FromJson<Table>(Resources.Load<TextAsset>("strings").text).strings)
                    texts[entry.key] = entry.text;
            }
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }

        public static string Localize(string key, params object[] args)
        {
            return string.Format(Localize(key), args);
        }

        [System.Serializable]
        class Table
        {
            public Entry[] strings;
        }

        [System.Serializable]
        class Entry
        {
            public string key;
            public string text;
        }
    }
}
