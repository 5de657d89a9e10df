/*
 * Maps an app-relative folder and file name onto files under the user's local application data
 * folder using System.IO, and runs each operation through Task.Run so callers can await it. The
 * root path is fixed at construction: it is a data directory built and created by GetDataPath,
 * optionally followed by a sub folder. Every local-storage method joins the root, the folder name
 * and the file name. GetFileStreamFromExternalStorageAsync instead takes an absolute folder path.
 * CheckFileExistsAsync and GetFileStreamFromLocalStorageAsync report a missing file as false or
 * null, while the external-storage stream lets File.Open throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Service.Common.Model.File;
using Bratera.Service.Common.Storage;
using NoteDeFraisPortable.Model;
using Environment = System.Environment;

namespace NoteDeFraisPortable.Storage
{
    public class CrossPlatformFileManager : IFileManager
    {
        /// <summary>
        /// Absolute root path; every local-storage method combines its arguments with it.
        /// </summary>
        private string rootFolder;

        public CrossPlatformFileManager()
        {
            rootFolder = GetDataPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
        }

        /// <summary>
        /// Appends subFolder to the data path, but only the data path is created here. The sub
        /// folder appears once CreateFileAndGetStreamAsync calls Directory.CreateDirectory, which
        /// builds every missing level.
        /// </summary>
        public CrossPlatformFileManager(string subFolder)
        {
            rootFolder = Path.Combine(GetDataPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)), subFolder).ToString();
        }

        /// <summary>
        /// Builds a fresh DirectoryInfo on each read, so its state reflects the disk at that
        /// moment.
        /// </summary>
        public DirectoryInfo RootFolder => new DirectoryInfo(rootFolder);

        public Task<Stream> CreateFileAndGetStreamAsync(string folderName, string fileName, FileAccess fileAccess, CollisionOptions folderCollisionOptions = CollisionOptions.OpenOrCreate, CollisionOptions fileCollisionOptions = CollisionOptions.ReplaceExisting)
        {
            return Task.Run(() =>
            {
                // Same comportement as PCLStorage

                string folderPath = Path.Combine(rootFolder, folderName);

                // FailIfExists on the folder rejects a folder that is already there, before any
                // directory is created.
                if (folderCollisionOptions == CollisionOptions.FailIfExists && Directory.Exists(folderPath))
                {
                    throw new Exception($"File {fileName} already exists");
                }

                // CreateDirectory does nothing for an existing folder, so OpenOrCreate and
                // ReplaceExisting behave alike for folders.
                DirectoryInfo folder = Directory.CreateDirectory(folderPath);
                string filePath = Path.Combine(rootFolder, folderName, fileName);

                // Only FailIfExists is checked here; any other option falls through to the open or
                // create below.
                if (fileCollisionOptions == CollisionOptions.FailIfExists && File.Exists(filePath))
                {
                    throw new Exception($"File {fileName} already exists");
                }

                // OpenOrCreate keeps an existing file; File.Create truncates it. Both give a
                // read/write stream.
                return fileCollisionOptions == CollisionOptions.OpenOrCreate
                    ? (Stream)File.Open(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite)
                    : (Stream)File.Create(filePath);
            });
        }

        /// <summary>
        /// The path is combined before Task.Run, so a null name throws synchronously instead of
        /// faulting the task. File.Delete raises no error when the file is absent.
        /// </summary>
        public Task DeleteFileAsync(string folderName, string fileName)
        {
            string filePath = Path.Combine(rootFolder, folderName, fileName);
            return Task.Run(() => File.Delete(filePath));
        }

        public Task<bool> CheckFileExistsAsync(string folderName, string fileName)
        {
            return Task.Run(() => File.Exists(Path.Combine(rootFolder, folderName, fileName)));
        }

        /// <summary>
        /// The FileInfo is returned whether or not the file exists; callers check its Exists
        /// property.
        /// </summary>
        public Task<FileInfo> GetFileInfoFromLocalStorageAsync(string folderName, string fileName)
        {
            return Task.Run(() => new FileInfo(Path.Combine(rootFolder, folderName, fileName)));
        }

        /// <summary>
        /// Lists only the top-level files of the folder; DirectoryInfo.GetFiles throws when the
        /// folder does not exist.
        /// </summary>
        public Task<IEnumerable<FileInfo>> GetFilesFromLocalStorageAsync(string folderName)
        {
            return Task.Run(() => new DirectoryInfo(Path.Combine(rootFolder, folderName)).GetFiles().AsEnumerable());
        }

        /// <summary>
        /// folderPath is used as given and is not joined to the root. FileMode.Open makes a missing
        /// file throw rather than return null.
        /// </summary>
        public Task<Stream> GetFileStreamFromExternalStorageAsync(string folderPath, string fileName, FileAccess fileAccess)
        {
            return Task.Run(() => (Stream)File.Open(Path.Combine(folderPath, fileName), FileMode.Open, fileAccess));
        }

        public Task<Stream> GetFileStreamFromLocalStorageAsync(string folderName, string fileName, FileAccess fileAccess)
        {
            string filePath = Path.Combine(rootFolder, folderName, fileName);
            // Returns null for a missing file instead of throwing. A file removed between the
            // check and File.Open still throws.
            return Task.Run(() => !File.Exists(filePath) ? null : (Stream)File.Open(Path.Combine(rootFolder, folderName, fileName), FileMode.Open, fileAccess));
        }

        /// <summary>
        /// Joins basePath and three fixed segments with backslash separators under the current
        /// culture. It creates the directory if it is absent, so the root exists once a constructor
        /// returns.
        /// </summary>
        private static string GetDataPath(string basePath)
        {
            var path = "{0}\\{1}\\{2}\\{3}";
            var company = "Unicorn";
            var product = "TravelLedger";
            var version = "1.0";
            var result = string.Format(CultureInfo.CurrentCulture, path, basePath, company, product, version);
            if (!Directory.Exists(result))
            {
                Directory.CreateDirectory(result);
            }
            return result;
        }

        /// <summary>
        /// Reports true only for a directory; a file with the same name gives false.
        /// </summary>
        public Task<bool> CheckFolderExistsAsync(string folderName)
        {
            return Task.Run(() => Directory.Exists(Path.Combine(rootFolder, folderName)));
        }
    }
}
