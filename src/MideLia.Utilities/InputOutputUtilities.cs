using System;
using System.IO;

namespace MideLia.Utilities
{
    /// <summary>
    /// File and folder operations that report failure instead of throwing where the callers test
    /// the result.
    /// </summary>
    public static class InputOutputUtilities
    {
        public static bool DirectoryExists(string path)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }

        public static bool FileExists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        /// <summary>
        /// Creates the folder and any missing parents. Returns false when it cannot be created.
        /// </summary>
        public static bool CreateDirectory(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the file when it exists. Returns false when the file is still there afterwards,
        /// e.g. because it is locked.
        /// </summary>
        public static bool DeleteFile(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a new folder at path. When a folder of that name already exists, the first
        /// free name with a number appended is used instead ("Out", then "Out_1", "Out_2" ...),
        /// and path is set to the folder created. Returns false when no folder could be created.
        /// </summary>
        public static bool CreateDirectoryWithNumber(ref string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            try
            {
                string candidate = path.TrimEnd('\\', '/');
                string basePath = candidate;
                int i = 1;
                while (Directory.Exists(candidate) || File.Exists(candidate))
                {
                    candidate = basePath + "_" + i;
                    i++;
                }

                Directory.CreateDirectory(candidate);
                path = candidate;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Probes write access by writing and deleting a small file in folder. A folder that does
        /// not exist or cannot be written gives false.
        /// </summary>
        public static bool CheckWritePermissionsInApplicationDataFolder(string folder)
        {
            if (!DirectoryExists(folder))
            {
                return false;
            }

            string fileName = Path.Combine(folder, "test_Permissions.txt");
            try
            {
                File.WriteAllText(fileName, "some text");
                File.Delete(fileName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
