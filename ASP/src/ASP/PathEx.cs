/*
 * Wraps System.IO.Path so a null directory name becomes an empty string and the first part of a
 * combined path always ends with a separator.
 */
using System;

namespace ScanEngine.Utils
{
    /// <summary>
    /// Provides an extension to the path class.
    /// </summary>
    public static class PathEx
    {
        #region Methods

        public static string GetDirectoryName(String path)
        {
            return System.IO.Path.GetDirectoryName(path) ?? String.Empty;
        }

        public static string Combine(string path1, string path2)
        {
            return System.IO.Path.Combine(AddBackSlash(path1), path2);
        }

        /// <summary>
        /// A null path throws here. Example: "C:\a" becomes "C:\a\", while "C:\a\" is returned
        /// unchanged.
        /// </summary>
        public static string AddBackSlash(this string path)
        {
            if (!path.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                path = path + System.IO.Path.DirectorySeparatorChar;
            return path;
        }

        #endregion
    }

}
