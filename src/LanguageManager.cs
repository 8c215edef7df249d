/*
 * The game's texts by id, from the table Resources/Language/Language.txt (UTF-8, one
 * "id<TAB>text" a line; "\n" in a text is a line break). An unknown id is returned as it is.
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
            if (asset == null)
            {
                Debug.LogError("语言表不存在：Language/Language");
                return;
            }

            foreach (var line in asset.text.Split('\n'))
            {
                int tab = line.IndexOf('\t');
                if (tab <= 0)
                {
                    continue;
                }
                string id = line.Substring(0, tab).Trim().TrimStart('\uFEFF');
                string text = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
                m_Texts[id] = text;
            }
        }
    }
}
