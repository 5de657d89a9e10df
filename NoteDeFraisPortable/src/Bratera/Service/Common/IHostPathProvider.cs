/*
 * Gives host folder paths: a runtime path built from optional subfolder names, plus three fixed
 * folders.
 */
namespace Bratera.Service.Common
{
    public interface IHostPathProvider
    {
        string GetRuntimePath(params string[] subFolders);

        string TempFolderPath { get; }
        string DownloadedRuntimePath { get; }
        string WorkingFolderPath { get; }
    }
}
