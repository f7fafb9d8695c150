using System;
using System.IO;
using System.Windows.Forms;

namespace Storage
{
    public static class PathProvider
    {
        /// <summary>The per-user data folder of the program, created if missing.</summary>
        public static string GetDefaultPath()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Application.ProductName);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
