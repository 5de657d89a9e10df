using System;
using Bratera.Service.Common;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// An attached file as a row of the attached files page: name, size, the legal archiving lock
    /// and whether it may be deleted.
    /// </summary>
    public class FileWithImage
    {
        /// <summary>
        /// A file still waiting in the local upload queue.
        /// </summary>
        public FileWithImage(string fileName, long sizeInByte, Guid localFileId, bool objectIsReadOnly)
        {
            Id = localFileId;
            Name = fileName;
            Size = GetSizeStr(sizeInByte);
            ObjectIsNotReadOnly = !objectIsReadOnly;
        }

        /// <summary>
        /// A file stored on the server.
        /// </summary>
        public FileWithImage(BlobMetadata file, bool isLegalStorageIconShown, bool isLegallyArchived, bool objectIsReadOnly)
        {
            Id = file.FileId;
            Name = file.Name;
            Size = GetSizeStr(file.SizeInByte);
            IsLockImageVisible = isLegalStorageIconShown;
            IsLegallyArchived = isLegallyArchived;
            SignatureInfoStr = file.SignatureInfoStr;
            ImageSignature = isLegallyArchived ? "lock_image_locked.png" : "lock_image_unlocked.png";
            ObjectIsNotReadOnly = !objectIsReadOnly;
        }

        public Guid Id { get; }

        public string IdStr => Id.ToString();

        public string Name { get; }

        public string Size { get; }

        public ImageSource ImageSignature { get; }

        public bool IsLockImageVisible { get; }

        public bool ObjectIsNotReadOnly { get; }

        /// <summary>
        /// Legal archiving signature of a file stored on the server.
        /// </summary>
        public string SignatureInfoStr { get; }

        public bool? IsLegallyArchived { get; }

        /// <summary>
        /// Size in kilobytes under one megabyte, else in megabytes, e.g. "850 KB" or "2.4 MB".
        /// </summary>
        private static string GetSizeStr(long sizeInByte)
        {
            return sizeInByte < 1024 * 1024 ? $"{Math.Ceiling(sizeInByte / 1024d)} KB" : $"{Math.Round(sizeInByte / (1024d * 1024d), 1)} MB";
        }
    }
}
