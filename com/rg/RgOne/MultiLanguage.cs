using System.Collections.Generic;
using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// The game's texts by key, loaded once from Resources/Language/lang.txt (one "key=text" a line).
    /// </summary>
    public class MultiLanguage
    {
        private static MultiLanguage mInstance;
        public static MultiLanguage inst { get { if (mInstance == null) mInstance = new MultiLanguage(); return mInstance; } }

        private Dictionary<string, string> mTexts = new Dictionary<string, string>();

        public MultiLanguage()
        {
            foreach (string line in Resources.Load<TextAsset>("Language/lang").text.Split('\n'))
            {
                int i = line.IndexOf('=');
                if (i > 0)
                    mTexts[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r');
            }
        }

        /// <summary>
        /// The text of key, or key itself when it has no text.
        /// </summary>
        public string Format(string key)
        {
            string text;
            return mTexts.TryGetValue(key, out text) ? text : key;
        }

        /// <summary>
        /// The text of key with param filled into {0}.
        /// </summary>
        public string Format(string key, object param)
        {
            return string.Format(Format(key), param);
        }
    }
}
