using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Security.AccessControl;
using System.Security.Principal;

namespace TORSATRA.Framework
{
    /// <summary>
    /// Class which provides methods for getting information about files and folders.
    /// </summary>
    static class FileInformation
    {
        #region Enumerations

        /// <summary>
        /// Describes the size of an icon
        /// </summary>
        public enum IconSize
        {
            /// <summary>
            /// 32x32 pixels
            /// </summary>
            Large,
            /// <summary>
            /// 16x16 pixels
            /// </summary>
            Small
        }

        /// <summary>
        /// Describes the type of folder
        /// </summary>
        public enum FolderType
        {
            /// <summary>
            /// The open folder
            /// </summary>
            Open,
            /// <summary>
            /// The closed folder
            /// </summary>
            Closed
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the filename and path without its extension.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string GetBaseFilenameAndPath(string filename)
        {
            // Each helper below returns an empty string for an empty name; a null name throws at
            // Length.
            if (filename.Length == 0)
            {
                return string.Empty;
            }
            
            FileInfo f = new FileInfo(filename);
            // Strips the extension from the full path, e.g. C:\a\report.txt gives C:\a\report.
            return f.FullName.Substring(0, f.FullName.Length - f.Extension.Length);
        }

        /// <summary>
        /// Gets the filename without its extension and path.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string GetBaseFilename(string filename)
        {
            if (filename.Length == 0)
            {
                return string.Empty;
            }

            FileInfo f = new FileInfo(filename);
            // Only the name part is kept, e.g. C:\a\report.txt gives report.
            return f.Name.Substring(0, f.Name.Length - f.Extension.Length);
        }

        /// <summary>
        /// Gets the files extension.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string GetExtension(string filename)
        {
            if (filename.Length == 0)
            {
                return string.Empty;
            }
            
            FileInfo f = new FileInfo(filename);
            //The filename extension
            return f.Extension;
        }

        /// <summary>
        /// Gets the filename without its path.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string GetFilename(string filename)
        {
            if (filename.Length == 0)
            {
                return string.Empty;
            }

            FileInfo f = new FileInfo(filename);
            return f.Name;
        }

        /// <summary>
        /// Gets the name of the path to the file, excluding the filename.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string GetPath(string filename)
        {
            if (filename.Length == 0)
            {
                return string.Empty;
            }

            FileInfo f = new FileInfo(filename);
            // DirectoryName can be null for a root path.
            return f.DirectoryName;
        }

        /// <summary>
        /// Checks if a file exists
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool FileExists(string filename)
        {
            bool fileExists = false;

            try
            {
                FileInfo f = new FileInfo(filename);
                fileExists = f.Exists;
            }
            catch (Exception ex)
            {
                // Any failure, such as an invalid path, is logged and reported as not existing.
                EventManager.LogException(ex);
            }

            return fileExists;
        }

        /// <summary>
        /// Deletes a file
        /// </summary>
        /// <param name="filename">The filename</param>
        /// <param name="errorMessage">A message which can be used to 
        /// report any errors encountered</param>
        /// <returns>true if the file was deleted, otherwise false</returns>
        public static bool DeleteFile(string filename, out string errorMessage)
        {
            bool deleteFileSuccessful = false;
            errorMessage = string.Empty;

            try
            {
                FileInfo f = new FileInfo(filename);

                // A missing file counts as success, since the goal is that the file is gone.
                if (f.Exists)
                {
                    f.Delete();
                }

                deleteFileSuccessful = true;
            }
            catch (Exception ex)
            {
                EventManager.LogException(ex);
                errorMessage = ex.Message;
            }

            return deleteFileSuccessful;
        }

        /// <summary>
        /// Gets the size of a given file
        /// </summary>
        /// <param name="filename"></param>
        /// <returns>The size of the file in bytes</returns>
        public static long GetFileSize(string filename)
        {
            long size = 0;

            try
            {
                FileInfo f = new FileInfo(filename);
                size = f.Length;
            }
            catch (Exception ex)
            {
                EventManager.LogException(ex);
            }

            return size;
        }

        /// <summary>
        /// Gets a temporary filename
        /// </summary>
        /// <returns>An empty filename</returns>
        public static string GetTemporaryFilename()
        {
            // An empty string comes back if the temporary file could not be made.
            string temporaryFilename = string.Empty;

            try
            {
                // GetTempFileName creates a zero-length file; it is deleted so callers get a
                // unique name whose file does not yet exist.
                temporaryFilename = System.IO.Path.GetTempFileName();

                // To ensure that the temporary file does not exist we
                // delete it
                File.Delete(temporaryFilename);
            }
            catch (Exception ex)
            {
                EventManager.LogException(ex);
            }

            return temporaryFilename;
        }

        /// <summary>
        /// Checks if a file exists already in a directory and
        /// re-names the file so it doesn't clash with the existing file
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string SuggestUnusedFilename(string filename)
        {
            // Numbering starts at 2, so report.txt becomes report 2.txt, then report 3.txt, and so
            // on; the base is always taken from the original name, not the last attempt.
            int count = 2;

            string unusedFilename = filename;
            while (FileInformation.FileExists(unusedFilename))
            {
                unusedFilename = string.Format("{0} {1}{2}", GetBaseFilenameAndPath(filename), count++, GetExtension(filename));
            }

            return unusedFilename;
        }

        /// <summary>
        /// Gets the icon for a given file
        /// </summary>
        /// <param name="name">The name of the file</param>
        /// <param name="size">The size of the icon</param>
        /// <param name="linkOverlay">Whether to overlay the link arrow</param>
        /// <returns>The icon</returns>
        public static Icon GetFileIcon(string name, IconSize size, bool linkOverlay)
        {
            Shell32.SHFILEINFO shfi = new Shell32.SHFILEINFO();
            // With USEFILEATTRIBUTES the shell uses the name's extension and the attributes passed
            // in, without needing the file on disk.
            uint flags = Shell32.SHGFI_ICON | Shell32.SHGFI_USEFILEATTRIBUTES;

            if (linkOverlay)
            {
                flags |= Shell32.SHGFI_LINKOVERLAY;
            }

            if (IconSize.Small == size)
            {
                flags += Shell32.SHGFI_SMALLICON;
            }

            // Skip checking for the file's existence as we typically
            // use this for filenames that don't actually exist
            Shell32.SHGetFileInfo(name, 128, ref shfi, (uint)Marshal.SizeOf(shfi), flags);
            // The clone owns its own copy of the icon, so the shell handle can be destroyed
            // straight after.
            Icon icon = (Icon)System.Drawing.Icon.FromHandle(shfi.hIcon).Clone();
            User32.DestroyIcon(shfi.hIcon);
            return icon;
        }

        /// <summary>
        /// Gets the icon of a folder
        /// </summary>
        /// <param name="size">The size of the icon</param>
        /// <param name="folderType">The type of the folder</param>
        /// <returns></returns>
        public static Icon GetFolderIcon(IconSize size, FolderType folderType)
        {
            uint flags = Shell32.SHGFI_ICON | Shell32.SHGFI_USEFILEATTRIBUTES;

            if (FolderType.Open == folderType)
            {
                flags += Shell32.SHGFI_OPENICON;
            }

            if (IconSize.Small == size)
            {
                flags += Shell32.SHGFI_SMALLICON;
            }

            // Get the folder icon
            Shell32.SHFILEINFO shfi = new Shell32.SHFILEINFO();
            // A null path with the directory attribute and USEFILEATTRIBUTES returns the generic
            // folder icon.
            Shell32.SHGetFileInfo(null,
            Shell32.FILE_ATTRIBUTE_DIRECTORY,
            ref shfi,
            (uint)Marshal.SizeOf(shfi),
            flags);

            // Now clone the icon, so that it can be successfully stored in an ImageList
            Icon icon = System.Drawing.Icon.FromHandle(shfi.hIcon);
            // The clone is independent of the native handle, which is destroyed below; the first
            // FromHandle wrapper is replaced and not used.
            icon = (Icon)System.Drawing.Icon.FromHandle(shfi.hIcon).Clone();
            User32.DestroyIcon(shfi.hIcon);		// Cleanup
            return icon;
        }

        /// <summary>
        /// Reads the specified file into a string.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        public static string ReadFileToString(string fileName, out string errorMessage)
        {
            string textString = string.Empty;
            errorMessage = string.Empty;

            try
            {
                StreamReader sr = new StreamReader(fileName);

                while (!sr.EndOfStream)
                {
                    // ReadLine drops line breaks, so the lines are joined with no separator, e.g.
                    // "a" and "b" become "ab".
                    textString += sr.ReadLine();
                }

                sr.Close();
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                // On any failure the result is empty and the reason is in errorMessage; errors are
                // not logged here.
                textString = string.Empty;            
            }

            return textString;
        }

        /// <summary>
        /// Saves a string to the specified file.
        /// </summary>
        /// <param name="textString">The text string.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        public static bool SaveStringToFile(string textString, string fileName, out string errorMessage)
        {
            bool success = true;

            try
            {
                FileInfo fi = new FileInfo(fileName);
                // The target directory is created first so that writing into a new folder does not
                // fail.
                if (!fi.Directory.Exists)
                {
                    fi.Directory.Create();
                }


                // false means overwrite, so any existing content is replaced.
                StreamWriter sw = new StreamWriter(fileName, false);
                sw.Write(textString);
                sw.Flush();
                sw.Close();

                errorMessage = "";
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;

                EventManager.LogException(ex);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Checks if a write stream to the file can be opened
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool HasAccessToWrite(string filename)
        {
            bool hasAccess = false;

            try
            {
                FileInfo f = new FileInfo(filename);
                // Creates the directory as a side effect, even when the check then fails.
                if (!f.Directory.Exists)
                {
                    f.Directory.Create();

                }

                // OpenWrite creates the file if missing, so a successful check leaves an empty
                // file behind.
                FileStream fs = File.OpenWrite(filename);
                fs.Close();
                fs.Dispose();
                hasAccess = true;
            }
            catch (Exception)
            {
                hasAccess = false;
            }

            return hasAccess;
        }

        /// <summary>
        /// Grants "users" permission on a file
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool GrantAccessToAllUsers(string filename)
        {
            bool success = false;

            try
            {
                FileSecurity fileSecurity = File.GetAccessControl(filename);
                // Adds a full control allow rule for the local "users" group on top of the
                // existing rules.
                FileSystemAccessRule rule = new FileSystemAccessRule("users", FileSystemRights.FullControl, AccessControlType.Allow);
                fileSecurity.AddAccessRule(rule);
                File.SetAccessControl(filename, fileSecurity);

                success = true;
            }
            catch (Exception ex)
            {
                EventManager.LogException(ex);
            }

            return success;
        }
        #endregion
    }
}
