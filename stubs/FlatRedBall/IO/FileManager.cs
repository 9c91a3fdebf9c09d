// Stand-in for FlatRedBall: the members this game calls, written from its callers.
using System;
using System.IO;

namespace FlatRedBall.IO
{
    public static class FileManager
    {
        /// <summary>
        /// The folder that relative file names are read from; it starts as the program's folder.
        /// </summary>
        public static string RelativeDirectory = AppContext.BaseDirectory;

        /// <summary>
        /// A relative name under RelativeDirectory, or a rooted name as it is; backslashes are
        /// read as slashes.
        /// </summary>
        internal static string FullPath(string fileName)
        {
            string path = Path.IsPathRooted(fileName) ? fileName : RelativeDirectory + fileName;
            return path.Replace('\\', '/');
        }
    }
}
