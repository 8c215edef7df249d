/*
 * The game's texts by id, from the table Resources/Language/Language.txt (UTF-8, one
 * "id<TAB>text" a line). An unknown id is returned as it is.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HOF
{
    public static class LanguageManager
    {
        private static Dictionary<string, string> m_Texts;

        public static string GetText(string id)
        {
            if (m_Texts == null)
            {
                Load();
            }

            if (id != null && m_Texts.TryGetValue(id, out string text))
            {
                return text;
            }
            return id;
        }

        private static void Load()
        {
            m_Texts = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>("Language/Language");
            foreach (var line in asset.text.Split('\n'))
            {
                int tab = line.IndexOf('\t');
                if (tab <= 0)
                {
                    continue;
                }
                string id = line.Substring(0, tab).Trim();
                string text = line.Substring(tab + 1);
                m_Texts[id] = text;
            }
        }
    }
}
