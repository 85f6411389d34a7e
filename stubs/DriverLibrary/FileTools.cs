// Stand-in for the maker's DriverLibrary.FileTools: locates a folder next to a project file.
using System;
using System.IO;

namespace DriverLibrary
{
    public static partial class FileTools
    {
        /// <summary>The folder named folder beside the program (the project file is not shipped).</summary>
        public static string GetFileProjectPath(string fileName, string folder) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
    }
}
