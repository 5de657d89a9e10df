using System.IO;
using System.Threading.Tasks;
using NoteDeFraisPortable.Model;
using XamlForms;

namespace com.quadeVo.Image
{
    /// <summary>
    /// Sends a picked or captured file to the attached files page that asked for it.
    /// </summary>
    public static class CommonImageHelpers
    {
        /// <summary>
        /// Without a file name the name of the file behind fileStream is used. An encrypted stream,
        /// when given, is sent instead of the plain one (AttachedFilesPage.AddAttachedFiles).
        /// </summary>
        public static async Task EncryptAndUpload(bool doEncrypt, string fileName, Stream encryptedFileStream, AttachedFilesPage attachedFilesPage, long size, PhotoSource? attachedFileSource, Stream fileStream, IViewModel model)
        {
            if (fileName == null && fileStream is FileStream file)
            {
                fileName = Path.GetFileName(file.Name);
            }
            await attachedFilesPage.AddAttachedFiles(fileStream, encryptedFileStream, fileName, size, attachedFileSource, doEncrypt);
        }
    }
}
