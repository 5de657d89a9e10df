/*
 * Implements the IFileManager operations over the PCLStorage library's IFolder and IFile
 * abstractions, rooted at the platform's local storage. Lookups first ask CheckExistsAsync and
 * return null or false when the folder or file is missing. The helper GetFileFromLocalStorage
 * performs that check-then-get sequence for the info and stream methods. ToPCLCollisionOptions and
 * ToPCLFileAccess translate the System.IO-style enums into their library counterparts and throw
 * for values that have none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Service.Common.Model.File;
using Bratera.Service.Common.Storage;
using NoteDeFraisPortable.Model;
using PCLStorage;
using FileAccess = System.IO.FileAccess;

namespace NoteDeFraisPortable.Storage
{
    /// <summary>
    /// The class name hides the library namespace inside this namespace, so library types are
    /// reached through global::PCLStorage.
    /// </summary>
    public class PCLStorage : IFileManager
    {
        /// <summary>
        /// Captured once from FileSystem.Current.LocalStorage; relative folder names resolve
        /// against it.
        /// </summary>
        private readonly IFolder rootFolder;

        public PCLStorage()
        {
            rootFolder = FileSystem.Current.LocalStorage;
        }

        public DirectoryInfo RootFolder => new DirectoryInfo(rootFolder.Path);

        /// <summary>
        /// Options go through ToPCLCollisionOptions, so OpenOrCreate becomes the library's
        /// OpenIfExists. fileAccess is honored here and passed to OpenAsync.
        /// </summary>
        public async Task<Stream> CreateFileAndGetStreamAsync(string folderName, string fileName, FileAccess fileAccess, CollisionOptions folderCollisionOptions = CollisionOptions.OpenOrCreate, CollisionOptions fileCollisionOptions = CollisionOptions.ReplaceExisting)
        {
            IFolder folder = await rootFolder.CreateFolderAsync(folderName, ToPCLCollisionOptions(folderCollisionOptions));
            IFile file = await folder.CreateFileAsync(fileName, ToPCLCollisionOptions(fileCollisionOptions));
            if (file != null)
            {
                return await file.OpenAsync(ToPCLFileAccess(fileAccess));
            }
            return null;
        }

        /// <summary>
        /// Folder and file existence are checked first, so deleting something missing completes
        /// without error.
        /// </summary>
        public async Task DeleteFileAsync(string folderName, string fileName)
        {
            if (await CheckFolderExistsAsync(folderName).ConfigureAwait(false))
            {
                var folder = await rootFolder.GetFolderAsync(folderName);
                if (await folder.CheckExistsAsync(fileName) == ExistenceCheckResult.FileExists)
                {
                    IFile file = await folder.GetFileAsync(fileName);
                    await file.DeleteAsync();
                }
            }
        }

        public async Task<bool> CheckFileExistsAsync(string folderName, string fileName)
        {
            // Returns false early so GetFolderAsync is never asked for a missing folder.
            if (!await CheckFolderExistsAsync(folderName).ConfigureAwait(false))
            {
                return false;
            }

            IFolder folder = await rootFolder.GetFolderAsync(folderName);
            return await folder.CheckExistsAsync(fileName) == ExistenceCheckResult.FileExists;
        }

        public async Task<FileInfo> GetFileInfoFromLocalStorageAsync(string folderName, string fileName)
        {
            IFile file = await GetFileFromLocalStorage(folderName, fileName);
            return file == null ? null : new FileInfo(file.Path);
        }

        public async Task<IEnumerable<FileInfo>> GetFilesFromLocalStorageAsync(string folderName)
        {
            IFolder folder = await rootFolder.GetFolderAsync(folderName);
            IList<IFile> files = await folder.GetFilesAsync();
            // Select is deferred: a new FileInfo is built for each file every time the result is
            // enumerated.
            return files.Select(file => new FileInfo(file.Path));
        }

        public async Task<Stream> GetFileStreamFromExternalStorageAsync(string folderPath, string fileName, FileAccess fileAccess)
        {
            // A null folder from the library is treated as missing and yields null.
            IFolder folder = await FileSystem.Current.GetFolderFromPathAsync(folderPath);
            if (folder == null)
            {
                return null;
            }
            if (await folder.CheckExistsAsync(fileName) == ExistenceCheckResult.FileExists)
            {
                IFile file = await folder.GetFileAsync(fileName);
                return await file.OpenAsync(ToPCLFileAccess(fileAccess));
            }

            return null;

        }

        public async Task<bool> CheckFolderExistsAsync(string folderName)
        {
            // Queries FileSystem.Current.LocalStorage afresh; this local variable hides the field
            // of the same name.
            var rootFolder = FileSystem.Current.LocalStorage;
            ExistenceCheckResult folderExists = await rootFolder.CheckExistsAsync(folderName);
            return folderExists == ExistenceCheckResult.FolderExists;
        }

        public async Task<Stream> GetFileStreamFromLocalStorageAsync(string folderName, string fileName, FileAccess fileAccess)
        {
            if (await CheckFolderExistsAsync(folderName))
            {
                IFile file = await GetFileFromLocalStorage(folderName, fileName);
                if (file != null)
                {
                    return await file.OpenAsync(ToPCLFileAccess(fileAccess));
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null when the folder or file is absent. The catch covers a file that vanishes
        /// between CheckExistsAsync and GetFileAsync: the exception is reported as an event and the
        /// method falls through to null.
        /// </summary>
        private async Task<IFile> GetFileFromLocalStorage(string folderName, string fileName)
        {
            if (!await CheckFolderExistsAsync(folderName))
            {
                return null;
            }

            IFolder folder = await rootFolder.GetFolderAsync(folderName);
            if (await folder.CheckExistsAsync(fileName) == ExistenceCheckResult.FileExists)
            {
                try
                {
                    return await folder.GetFileAsync(fileName);
                }
                catch (global::PCLStorage.Exceptions.FileNotFoundException exception)
                {
                    ViewModel.AppCenterReportExceptionAsEvent(exception, null);
                }
            }

            return null;
        }

        /// <summary>
        /// OpenOrCreate maps to OpenIfExists; any value outside the three listed throws.
        /// </summary>
        private CreationCollisionOption ToPCLCollisionOptions(CollisionOptions collisionOptions)
        {
            switch (collisionOptions)
            {
                case CollisionOptions.FailIfExists:
                    return CreationCollisionOption.FailIfExists;
                case CollisionOptions.OpenOrCreate:
                    return CreationCollisionOption.OpenIfExists;
                case CollisionOptions.ReplaceExisting:
                    return CreationCollisionOption.ReplaceExisting;
                default:
                    throw new Exception("CollisionOptions is not supported by PCL Storage.");
            }
        }

        /// <summary>
        /// Only Read and ReadWrite have a counterpart here. FileAccess.Write throws, so callers
        /// that need to write must ask for ReadWrite.
        /// </summary>
        private global::PCLStorage.FileAccess ToPCLFileAccess(FileAccess ioFileAccess)
        {
            switch (ioFileAccess)
            {
                case FileAccess.Read:
                    return global::PCLStorage.FileAccess.Read;
                case FileAccess.ReadWrite:
                    return global::PCLStorage.FileAccess.ReadAndWrite;
                default:
                    throw new Exception("FileAccess is not supported by PCL Storage.");
            }
        }
    }
}
