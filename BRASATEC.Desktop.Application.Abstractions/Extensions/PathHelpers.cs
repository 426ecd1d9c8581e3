using System;
using System.IO;

namespace BRASATEC.Extensions.File.Core
{
    /// <summary>Stores file paths relative to a project file and resolves them again.</summary>
    public static class PathHelpers
    {
        /// <summary>The path resolved against the project file's folder; rooted or empty paths are returned as given.</summary>
        public static string ToAbsolutePath(string projectFile, string path)
        {
            if (string.IsNullOrEmpty(path) || Path.IsPathRooted(path))
                return path;
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(projectFile)), path));
        }

        /// <summary>The path relative to the project file's folder (as given when empty or on another root).</summary>
        public static string ToRelativePath(string projectFile, string path)
        {
            if (string.IsNullOrEmpty(path) || !Path.IsPathRooted(path))
                return path;
            var folder = new Uri(Path.GetDirectoryName(Path.GetFullPath(projectFile)).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            var target = new Uri(Path.GetFullPath(path));
            if (folder.Scheme != target.Scheme || !string.Equals(folder.Host, target.Host, StringComparison.OrdinalIgnoreCase))
                return path;
            var relative = Uri.UnescapeDataString(folder.MakeRelativeUri(target).ToString());
            if (Path.IsPathRooted(relative) || relative.Contains(":"))
                return path;
            return relative.Replace('/', Path.DirectorySeparatorChar);
        }
    }

    public static class FileLockStatus
    {
        /// <summary>
        /// True when another program holds the file open: with <paramref name="exclusive"/> any open handle counts,
        /// otherwise only one that writes.
        /// </summary>
        public static bool IsFileOpen(string path, bool exclusive)
        {
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.Read, exclusive ? FileShare.None : FileShare.Read))
                    return false;
            }
            catch (IOException) when (System.IO.File.Exists(path))
            {
                return true;
            }
        }
    }
}
