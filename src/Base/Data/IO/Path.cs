/*
 * Builds Resources-style paths, which always use a forward slash. GetExtension returns the text
 * from the last dot to the end of the string.
 */
using System;

using Base.Data.IO;

namespace Base.Data.IO
{
    public sealed class Path
    {
        #region private fields

        private static readonly string FORMAT = "{0}/{1}";

        #endregion

        #region constructor

        public Path()
        { }

        #endregion

        #region public api

        public static string Combine(string parentFolder, string childFolder)
        {
            return string.Format(FORMAT, parentFolder, childFolder);
        }

        public static string GetExtension(string source)
        {
            // Null or empty input gives null, unlike a string without a dot.
            if (string.IsNullOrEmpty(source))
                return null;

            string extension = string.Empty;
            char[] chars = source.ToCharArray();
            int position = chars.Length - 1;

            for (; position >= 0; position--)
            {
                char ch = chars[position];
                if (ch == '.')
                {
                    extension = source.Substring(position, chars.Length - position);
                    break;
                }
            }

            // With no dot, extension stays empty, so "levels" gives "". A string that is all
            // extension, such as ".json", also gives "", while "levels.json" gives ".json".
            return source.Equals(extension) ? string.Empty : extension;
        }

        #endregion
    }
}
