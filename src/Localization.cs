/*
 * Holds the current language's strings. SetCurrentLanguage swaps Locale.CurrentLanguageStrings for
 * a new dictionary, filled from a text resource named after the language.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MIRINO.Localization
{
    public static class Locale
    {
        public static Dictionary<string, string> CurrentLanguageStrings = new Dictionary<string, string>();
    }

    public static class LocalizeBase
    {
        /// <summary>
        /// Loads Resources/Localization/&lt;language&gt;, plain key=value lines.
        /// </summary>
        public static void SetCurrentLanguage(SystemLanguage language)
        {
            // The dictionary is replaced before loading, so a missing resource leaves an empty
            // table.
            Locale.CurrentLanguageStrings = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>("Localization/" + language);
            if (asset)
            {
                foreach (string line in asset.text.Split('\n'))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                    {
                        // Key and value split at the first '=', and both are trimmed: "title =
                        // A=B" gives key title and value A=B. A line with no '=', or one starting
                        // with it, is skipped, and a repeated key keeps its last value.
                        Locale.CurrentLanguageStrings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
                }
            }
        }
    }
}
