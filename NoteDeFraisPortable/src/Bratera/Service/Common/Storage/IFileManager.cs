using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Bratera.Service.Common.Model.File;

namespace Bratera.Service.Common.Storage
{
    /// <summary>
    /// Files kept by the app, addressed by a folder name under the app's own storage root.
    /// </summary>
    public interface IFileManager
    {
        Task<Stream> CreateFileAndGetStreamAsync(string folderName, string fileName, FileAccess fileAccess, CollisionOptions folderCollisionOptions, CollisionOptions fileCollisionOptions);

        Task DeleteFileAsync(string folderName, string fileName);

        Task<bool> CheckFileExistsAsync(string folderName, string fileName);

        Task<bool> CheckFolderExistsAsync(string folderName);

        Task<FileInfo> GetFileInfoFromLocalStorageAsync(string folderName, string fileName);

        Task<IEnumerable<FileInfo>> GetFilesFromLocalStorageAsync(string folderName);

        Task<Stream> GetFileStreamFromLocalStorageAsync(string folderName, string fileName, FileAccess fileAccess);

        /// <summary>
        /// folderPath is a full path outside the app's storage root.
        /// </summary>
        Task<Stream> GetFileStreamFromExternalStorageAsync(string folderPath, string fileName, FileAccess fileAccess);
    }
}
