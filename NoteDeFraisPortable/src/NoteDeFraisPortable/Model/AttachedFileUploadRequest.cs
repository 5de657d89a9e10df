/*
 * Data contracts for sending or fetching the image or file tied to an invoice. ImageUploadRequest
 * carries the invoice id and optional upload flags. AttachedFileUploadRequest adds file details
 * plus two computed, unserialized views of base fields. ImageDownloadRequest asks for an invoice's
 * image, and PhotoSource records where a file came from.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = Constants.WebServiceNamespace)]
	public class ImageUploadRequest
	{
		//Mandatory 
		[DataMember] public Guid InvoiceId { get; set; }
		/// <summary>
		/// IsRequired = false lets the data contract serializer accept messages that omit these
		/// members, leaving them at their defaults.
		/// </summary>
		[DataMember(IsRequired = false)] public bool InBackgroundUpload { get; set; }
		[DataMember(IsRequired = false)] public GpsData GpsData { get; set; }
		/// <summary>
		/// The nullable flags keep "not given" (null) apart from an explicit false.
		/// </summary>
		[DataMember(IsRequired = false)] public bool? DoOcr { get; set; }
		
		// Payment OCR
		[DataMember(IsRequired = false)] public bool? IsPaymentOcr { get; set; }

		[DataMember(IsRequired = false)] public bool IsImageUploadedSuccessfully { get; set; }

		[DataMember(IsRequired = false)] public bool? DoSplit { get; set; }

		[DataMember(IsRequired = false)] public SyncState? InvoiceSyncState { get; set; }
	}

	[DataContract(Namespace = Constants.WebServiceNamespace)]
	public class AttachedFileUploadRequest : ImageUploadRequest
	{
		[DataMember(IsRequired = false)] public Guid LocalFileId { get; set; }
		[DataMember(IsRequired = false)] public PhotoSource PhotoSource { get; set; }
		[DataMember(IsRequired = false)] public string FileName { get; set; }
		[DataMember(IsRequired = false)] public bool IsEncrypted { get; set; } = false;
		/// <summary>
		/// The element the file is attached to.
		/// </summary>
		public Guid ItemId => InvoiceId;
		/// <summary>
		/// Changed on the device and not sent yet.
		/// </summary>
		public bool WasModified => !IsImageUploadedSuccessfully;
	}

	[DataContract(Namespace = Constants.WebServiceNamespace)]
	public class ImageDownloadRequest
	{
		[DataMember] public Guid InvoiceId { get; set; }
		[DataMember(IsRequired = false)] public bool InBackgroundDownload { get; set; }
	}

	[DataContract(Namespace = Constants.WebServiceNamespace)]
	public enum PhotoSource
	{
		/// <summary>
		/// None is 0, so an unset PhotoSource reads as None.
		/// </summary>
		[EnumMember] None = 0,
		[EnumMember] Camera,
		[EnumMember] FileExplorer,
		[EnumMember] MobileGallery,
		[EnumMember] Import,
		[EnumMember] Application,
		[EnumMember] InApp,
		[EnumMember] Desktop,
		[EnumMember] BackOffice,
		[EnumMember] EmailReconciledWithTransaction,
		[EnumMember] Scan,
		/// <summary>
		/// From here on the members are aliases that reuse earlier values: Pdf, File and
		/// MobileFolder all equal FileExplorer (2). Comparing with any alias therefore matches its
		/// primary member.
		/// </summary>
		[EnumMember] notSet = None,
		[EnumMember] Photo = Camera,
		[EnumMember] MobileCamera = Camera,
		[EnumMember] CameraRolePicker = MobileGallery,
		[EnumMember] MobileFolder = FileExplorer,
		[EnumMember] File = FileExplorer,
		[EnumMember] Pdf = FileExplorer,
		[EnumMember] Imported = Import,
		[EnumMember] shared = Application,
	}
}
