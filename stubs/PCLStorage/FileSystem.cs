// Stand-in for PCLStorage (not served here): the file system entry point, over System.IO.
using System;
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    public class FileSystem
    {
        public static FileSystem Current { get; } = new FileSystem();

        /// <summary>
        /// The app's own folder: the local application data folder, created on first use.
        /// </summary>
        public IFolder LocalStorage
        {
            get
            {
                string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                Directory.CreateDirectory(path);
                return new FileSystemFolder(path);
            }
        }

        /// <summary>
        /// Null when no folder is at that path.
        /// </summary>
        public Task<IFolder> GetFolderFromPathAsync(string path)
        {
            string fullPath = System.IO.Path.GetFullPath(path);
            IFolder folder = Directory.Exists(fullPath) ? new FileSystemFolder(fullPath) : null;
            return Task.FromResult(folder);
        }
    }
}
