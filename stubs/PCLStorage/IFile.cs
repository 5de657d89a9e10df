// Stand-in for PCLStorage (not served here): a file, as the callers use it.
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    public interface IFile
    {
        string Path { get; }

        Task<Stream> OpenAsync(FileAccess fileAccess);

        Task DeleteAsync();
    }
}
