// Stand-in for PCLStorage (not served here): a file on disk, over System.IO.
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// Opens or deletes the file at Path through System.IO, doing the work before it returns a task
    /// that has already finished.
    /// </summary>
    public class FileSystemFile : IFile
    {
        public FileSystemFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Task<Stream> OpenAsync(FileAccess fileAccess)
        {
            Stream stream = fileAccess == FileAccess.ReadAndWrite
                ? new FileStream(Path, FileMode.Open, System.IO.FileAccess.ReadWrite, FileShare.Read)
                : new FileStream(Path, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read);
            return Task.FromResult(stream);
        }

        public Task DeleteAsync()
        {
            if (!File.Exists(Path))
            {
                throw new Exceptions.FileNotFoundException($"File {Path} does not exist");
            }
            File.Delete(Path);
            return Task.CompletedTask;
        }
    }
}
