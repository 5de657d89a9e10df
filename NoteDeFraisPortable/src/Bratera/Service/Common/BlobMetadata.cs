/*
 * Describes a stored file blob for data-contract serialization: the object it belongs to, its own
 * file id, name, lower-cased extension, size, photo source, signature info and an uploaded file
 * id. The full constructor takes both ids from a blob path shaped objectId/fileId and takes the
 * extension from the name.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
using System.IO;

namespace Bratera.Service.Common
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class BlobMetadata
	{
		[DataMember]
		public Guid FileId { get; set; }
		[DataMember]
		public Guid ObjectId { get; set; }
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public string Extension { get; set; }
		[DataMember]
		public string SignatureInfoStr { get; set; }
		[DataMember]
		public long SizeInByte { get; set; }
		[DataMember]
		public PhotoSource? PhotoSource { get; set; }
		[DataMember]
		public string UploadedFileId { get; set; }

		public BlobMetadata()
		{
		}

		public BlobMetadata(string blobFullName, string name, long size, PhotoSource? photoSource, string signatureInfoStr, string uploadedFileId = null)
		{
			// The first two slash-separated segments must parse as Guids, or the Guid constructor
			// throws; a path with no slash fails at index 1 with IndexOutOfRangeException.
			GetIdsFromBlobFullName(blobFullName);

			this.Name = name;
			var ext = Path.GetExtension(name);
			// Path.GetExtension keeps the dot, so "Receipt.JPG" gives "jpg"; a name with no
			// extension leaves Extension null.
			if (!string.IsNullOrWhiteSpace(ext))
				this.Extension = ext.Substring(1).ToLowerInvariant(); 
			this.SizeInByte = size;
			this.PhotoSource = photoSource;
			this.SignatureInfoStr = signatureInfoStr;
			UploadedFileId = uploadedFileId;
		}

		private void GetIdsFromBlobFullName(string blobFullName)
		{
			var fileNameSplit = blobFullName.Split('/');
			ObjectId = new Guid(fileNameSplit[0]);
			FileId = new Guid(fileNameSplit[1]);
		}
	}
}
