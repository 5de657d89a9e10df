// Stand-in for PCLStorage (not served here): a folder, as the callers use it.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PCLStorage
{
    public interface IFolder
    {
        string Path { get; }

        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option);

        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);

        Task<IFolder> GetFolderAsync(string name);

        Task<IFile> GetFileAsync(string name);

        Task<IList<IFile>> GetFilesAsync();

        Task<ExistenceCheckResult> CheckExistsAsync(string name);
    }
}
