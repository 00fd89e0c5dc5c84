/*
 * Holds an app's image and title, with a helper that strips numeric HTML character references from
 * text.
 */
using System;
using System.Collections.Generic;

namespace OBTAVEL.ADS.TargetAd
{
    [Serializable]
    public sealed class FTPAppContent
    {
        public string image;
        public string title;

        public static string UnencodeHtml(string str)
        {
            var pos = str.IndexOf("&#");
            while (pos > -1)
            {
                int end = str.IndexOf(";", pos);
                if (end < 0)
                    break;
                // Deletes the reference instead of decoding it, so "A&#38;B" becomes "AB".
                str = str.Remove(pos, end - pos + 1);
                pos = str.IndexOf("&#", pos);
            }
            return str;
        }
    }
}
