// Stand-in for PCLStorage (not served here): a folder on disk, over System.IO.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PCLStorage
{
    public class FileSystemFolder : IFolder
    {
        public FileSystemFolder(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option)
        {
            string path = System.IO.Path.Combine(Path, desiredName);
            if (Directory.Exists(path))
            {
                if (option == CreationCollisionOption.FailIfExists)
                {
                    throw new IOException($"Folder {desiredName} already exists in {Path}");
                }
                // Any other option returns the existing folder here, GenerateUniqueName included.
                // PCLStorage would make a new folder under a numbered name for that option.
                if (option == CreationCollisionOption.ReplaceExisting)
                {
                    Directory.Delete(path, true);
                }
            }
            Directory.CreateDirectory(path);
            return Task.FromResult<IFolder>(new FileSystemFolder(path));
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            string path = System.IO.Path.Combine(Path, desiredName);
            if (File.Exists(path))
            {
                if (option == CreationCollisionOption.FailIfExists)
                {
                    throw new IOException($"File {desiredName} already exists in {Path}");
                }
                // Any other option returns the existing file untouched, GenerateUniqueName
                // included. PCLStorage would create a new file under a numbered name for that
                // option.
                if (option == CreationCollisionOption.ReplaceExisting)
                {
                    File.Create(path).Dispose();
                }
            }
            else
            {
                File.Create(path).Dispose();
            }
            return Task.FromResult<IFile>(new FileSystemFile(path));
        }

        public Task<IFolder> GetFolderAsync(string name)
        {
            string path = System.IO.Path.Combine(Path, name);
            if (!Directory.Exists(path))
            {
                throw new DirectoryNotFoundException($"Folder {name} does not exist in {Path}");
            }
            return Task.FromResult<IFolder>(new FileSystemFolder(path));
        }

        public Task<IFile> GetFileAsync(string name)
        {
            string path = System.IO.Path.Combine(Path, name);
            if (!File.Exists(path))
            {
                throw new Exceptions.FileNotFoundException($"File {name} does not exist in {Path}");
            }
            return Task.FromResult<IFile>(new FileSystemFile(path));
        }

        public Task<IList<IFile>> GetFilesAsync()
        {
            IList<IFile> files = Directory.GetFiles(Path).Select(path => (IFile)new FileSystemFile(path)).ToList();
            return Task.FromResult(files);
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name)
        {
            string path = System.IO.Path.Combine(Path, name);
            if (File.Exists(path))
            {
                return Task.FromResult(ExistenceCheckResult.FileExists);
            }
            if (Directory.Exists(path))
            {
                return Task.FromResult(ExistenceCheckResult.FolderExists);
            }
            return Task.FromResult(ExistenceCheckResult.NotFound);
        }
    }
}
