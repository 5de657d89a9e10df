/*
 * Flat, storable record of an expense item, which may be an invoice or another use type such as an
 * advance, with its merchant, amount, currency, sync and attachment data. Structured details such
 * as VAT, custom fields, coworkers and category extras are kept in serialized string fields, and
 * the helper methods read these back into objects or flags. Both constructors stamp the same
 * defaults. The query helpers derive mileage, advance and per-diem status from different fields
 * rather than from one type value.
 */
using System;
using Bratera.Common.Taxes;
using Bratera.Service.Common;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.Mileage;

namespace NoteDeFraisPortable.Model.Service
{
	public class InvoiceInDb : IWithCategoryId, IWithUserId, IInvoiceBaseWithoutRawData, IInvoiceLinks, IWithSyncState, IWithId, IPersistentObject, IWithName, IWithVAT, IWithCurrency, IWithSubStatus,
							IWithCustomFieldsBase, IWithMissionId, ITaggable, IWithLastChangedBy, IWithAttachedFiles, IWithIsMileage, IWithIsAdvance, IWithIsPerdiem
	{
		#region constructors

		/// <summary>
		/// Stamps the creation time in UTC, starts in Validated state, marks the item as to be
		/// reimbursed and takes the use type from the caller.
		/// </summary>
		public InvoiceInDb(InvoiceUseType invoiceUseType)
		{
			DateCreation = DateTime.UtcNow;
			State = InvoiceState.Validated;
			ToReimburse = true;
			UseType = invoiceUseType;
		}

		/// <summary>
		/// Uses the same defaults as the typed constructor, with UseType fixed to Invoice. A change
		/// to one set of defaults has to be copied to the other.
		/// </summary>
		public InvoiceInDb()
		{
			DateCreation = DateTime.UtcNow;
			State = InvoiceState.Validated;
			ToReimburse = true;
			UseType = InvoiceUseType.Invoice;
		}

		#endregion constructors

		#region rawdata

		public Guid Id { get; set; }
		public Guid User_Id { get; set; }
		public Guid? Company_Id { get; set; }
		public InvoiceUseType? UseType { get; set; }
		public string Name { get; set; }
		public decimal? Value { get; set; }
		public decimal? ValueToReimburse { get; set; }
		public decimal? ValueToReimburseComputed { get; set; }
		public decimal? ReimbursementRate { get; set; }
		public string Description { get; set; }
		public Guid? PaymentInstrument_Id { get; set; }
		public Guid Mission_Id { get; set; }
		public Guid? Project_Id { get; set; }
		public Guid? Category_Id { get; set; }
		public DateTime DateCreation { get; set; }
		public DateTime? DateInvoice { get; set; }
		public double? DateUtcOffset { get; set; }
		public string DateInvoiceSortableStr { get; set; }
		public long PhotoVersion { get; set; }
		public bool HasPhoto { get; set; }
		public string Currency { get; set; }
		public decimal? ValueInCurrency { get; set; }
		public decimal? ValueInLocalCurrency { get; set; }
		public string MerchantInvoiceId { get; set; }
		public string MerchantCountry { get; set; }
		public string MerchantCity { get; set; }
		public string MerchantZipCode { get; set; }
		public string MerchantAddress { get; set; }
		public string MerchantName { get; set; }
		public string MerchantVatNumber { get; set; }
		public decimal? Units { get; set; }
		public InvoiceState State { get; set; }
		public decimal? OcrValue { get; set; }
		public bool? ToReimburse { get; set; }
		public bool? IsBillable { get; set; }
		public string CustomFieldsStr { get; set; }
		public Guid? InvoiceSource_Id { get; set; }
		public Guid? CreditSource_Id { get; set; }
		public decimal? DefaultRate { get; set; }
		public long SyncVersion { get; set; }
		public long CreationVersion { get; set; }
		public SyncState SyncState { get; set; }
		public bool IsFromEmail { get; set; }
		public bool IsFromOcr { get; set; }
		public InvoiceSource? Source { get; set; }
		public PhotoSource? PhotoSource { get; set; }
		public bool HasEmailAttachement { get; set; }
		public Guid? Vehicle_Id { get; set; }
		public decimal? VATAvgRate { get; set; }
		public string VATStr { get; set; }
		public string CategoryExtraDataStr { get; set; }
		public string FileType { get; set; }
		public int AttachedFilesCount { get; set; }
		public string CoworkersStr { get; set; }
		public string UniqueExternalKey { get; set; }
		public string UploadedFileId { get; set; }
		public string SignatureInfoStr { get; set; }
		public string FileHash { get; set; }
		public Guid? Supplier_Id { get; set; }
		public DateTime? SubscriptionStartDate { get; set; }
		public DateTime? SubscriptionEndDate { get; set; }
		public SubscriptionTypeEnum? SubscriptionType { get; set; }

		public SubStatusEnum? SubStatus { get; set; }
		public string ItemizationResult { get; set; }
		public string ImageFeaturesStr { get; set; }
		/// <summary>
		/// Unlike ImageFeaturesStr, this field is marked NotPersisted, as are the two
		/// pending-transaction fields below.
		/// </summary>
		[NotPersisted]
		public string ImageFeaturesInfoStr { get; set; }
		public string SIIInformationStr { get; set; }
		public int? OcrGuestsNumber { get; set; }
		public int? InvoiceIdShort { get; set; }
		[NotPersisted]
		public bool? HasPendingTransactions { get; set; }
		[NotPersisted]
		public DateTime? TransactionPendingEndDate { get; set; }

		/// <summary>
		/// Widens the stored count to a nullable int, so the result is never null here.
		/// </summary>
		public int? GetAttachedFilesCount()
		{
			return AttachedFilesCount;
		}

		public Guid GetElementIdForAttachementEvent()
		{
			// Attachment events use the row's own Id when its use type is Invoice, and its
			// Mission_Id for any other use type, such as Advance.
			return this.GetUseType() == InvoiceUseType.Invoice ? Id : Mission_Id;
		}

		public void SetAttachedFilesCount(int? attachedFilesCount)
		{
			// Null becomes 0, so the stored count always holds a number.
			AttachedFilesCount = attachedFilesCount ?? 0;
		}

		#endregion rawdata

		public MileageExpenses GetMileageExpenses()
		{
			// Reads CategoryExtraDataStr through FromSerializedString on each call. Changing the
			// returned object leaves the stored string untouched.
			return CategoryExtraDataStr.FromSerializedString<MileageExpenses>();
		}

		public Guid? GetCategoryIdIfNeeded()
		{
			// Returns Category_Id as it is, with no condition applied.
			return Category_Id;
		}

		/// <summary>
		/// Only the presence of Vehicle_Id decides mileage: any row with a vehicle counts, whatever
		/// its category or use type.
		/// </summary>
		public bool IsMileage() => Vehicle_Id.HasValue;

		/// <summary>
		/// A null UseType compares unequal, so it is not an advance.
		/// </summary>
		public bool IsAdvance() => UseType == InvoiceUseType.Advance;

		/// <summary>
		/// Per-diem status comes from the category extra data string, not from UseType or
		/// Category_Id.
		/// </summary>
		public bool IsPerdiem() => CategoryExtraDataStr.IsPerdiem();

	}
}
