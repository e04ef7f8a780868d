using System;
using System.IO;
using UnityEngine;

namespace CalneTia
{
    /// <summary>
    /// Paths of the bundles shipped with the game (streaming assets) and of the ones downloaded
    /// into the local cache (persistent data).
    /// </summary>
    public static class FileUtils
    {
        public enum FileStorageLocation
        {
            StreamingAssets,
            LocalCache
        }

        public static string GetFullPath(string path, FileStorageLocation location)
        {
            string root = location == FileStorageLocation.LocalCache ? Application.persistentDataPath : Application.streamingAssetsPath;
            return Path.Combine(root, path);
        }

        /// <summary>
        /// A shipped file's path, or a downloaded file's URL for WWW.
        /// </summary>
        public static string GetWWWFullPath(string path, bool isDownloaded = false)
        {
            if (isDownloaded)
            {
                return "file://" + GetFullPath(path, FileStorageLocation.LocalCache);
            }
            return GetFullPath(path, FileStorageLocation.StreamingAssets);
        }

        public static bool IsDownloadedFile(string path)
        {
            return File.Exists(GetFullPath(path, FileStorageLocation.LocalCache));
        }

        public static bool IsResourceFile(string path)
        {
            return Resources.Load(RemoveFileSuffix(path)) != null;
        }

        /// <summary>
        /// Whether the file or bundle is in the local cache or among the shipped ones.
        /// </summary>
        public static bool IsFileExist(string path)
        {
            foreach (FileStorageLocation location in Enum.GetValues(typeof(FileStorageLocation)))
            {
                string full = GetFullPath(path, location);
                if (File.Exists(full) || Directory.Exists(full))
                {
                    return true;
                }
            }
            return false;
        }

        public static string RemoveFileSuffix(string path)
        {
            int dot = path.LastIndexOf('.');
            return dot > path.LastIndexOf('/') ? path.Substring(0, dot) : path;
        }

        public static void RemoveFile(string fullPath)
        {
            if (File.Exists(fullPath))
            {
                File.Delete(fullPath);
            }
        }

        public static bool SaveToFile(string text, string path)
        {
            string full = GetFullPath(path, FileStorageLocation.LocalCache);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            File.WriteAllText(full, text);
            return true;
        }

        public static bool SaveToFile(Stream stream, string path)
        {
            string full = GetFullPath(path, FileStorageLocation.LocalCache);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            using (var file = File.Create(full))
            {
                stream.CopyTo(file);
            }
            return true;
        }

        /// <summary>
        /// The MD5 of the bytes, as lower-case hex.
        /// </summary>
        public static string GetMD5(byte[] data)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(data)).Replace("-", string.Empty).ToLower();
            }
        }
    }
}
