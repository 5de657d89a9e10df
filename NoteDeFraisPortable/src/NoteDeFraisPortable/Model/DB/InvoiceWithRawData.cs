/*
 * Joins an invoice row with the raw OCR text that InvoiceRawData keeps in a table of its own, so
 * one object holds both. The two-argument constructor copies each listed field from the
 * InvoiceInDb by hand, then takes RawOcrResult from the raw-data row. A field added to InvoiceInDb
 * but not copied here stays at its default on the combined object. The three Is methods classify
 * the invoice as an advance, a per diem or a mileage entry from fields the object already holds.
 */
using Bratera.Service.Common;
using NoteDeFraisPortable.Model.Service;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model.DB
{
	public class InvoiceWithRawData : Service.InvoiceInDb, IInvoiceRawData, IInvoiceBaseWithoutRawData, IInvoiceLinks, IWithSyncState, IWithId
	{
		#region Constructors
		/// <summary>
		/// Leaves every property at its default, RawOcrResult included.
		/// </summary>
		public InvoiceWithRawData()
		{
		}

		/// <summary>
		/// Both arguments are dereferenced, so neither may be null. The raw data is read only for
		/// RawOcrResult, after all invoice fields are copied.
		/// </summary>
		public InvoiceWithRawData(Service.InvoiceInDb invoiceInDb, InvoiceRawData invoiceRawData)
		{
			// Corresponds to IWithId
			Id = invoiceInDb.Id;

			// Corresponds to IInvoiceNotInCompanyIdInside
			InvoiceIdShort = invoiceInDb.InvoiceIdShort;
			User_Id = invoiceInDb.User_Id;

			// Corresponds to IInvoiceBaseIn100_Internal
			Company_Id = invoiceInDb.Company_Id;

			// Corresponds to IInvoiceBaseWithoutRawData
			UseType = invoiceInDb.UseType;
			Name = invoiceInDb.Name;
			Value = invoiceInDb.Value;
			ValueToReimburse = invoiceInDb.ValueToReimburse;
			ValueToReimburseComputed = invoiceInDb.ValueToReimburseComputed;
			ReimbursementRate = invoiceInDb.ReimbursementRate;
			Description = invoiceInDb.Description;
			PaymentInstrument_Id = invoiceInDb.PaymentInstrument_Id;
			Mission_Id = invoiceInDb.Mission_Id;
			Project_Id = invoiceInDb.Project_Id;
			Category_Id = invoiceInDb.Category_Id;
			DateCreation = invoiceInDb.DateCreation;
			DateInvoice = invoiceInDb.DateInvoice;
			DateUtcOffset = invoiceInDb.DateUtcOffset;
			DateInvoiceSortableStr = invoiceInDb.DateInvoiceSortableStr;
			PhotoVersion = invoiceInDb.PhotoVersion;
			HasPhoto = invoiceInDb.HasPhoto;
			Currency = invoiceInDb.Currency;
			ValueInCurrency = invoiceInDb.ValueInCurrency;
			ValueInLocalCurrency = invoiceInDb.ValueInLocalCurrency;
			MerchantInvoiceId = invoiceInDb.MerchantInvoiceId;
			MerchantCountry = invoiceInDb.MerchantCountry;
			MerchantCity = invoiceInDb.MerchantCity;
			MerchantZipCode = invoiceInDb.MerchantZipCode;
			MerchantAddress = invoiceInDb.MerchantAddress;
			MerchantName = invoiceInDb.MerchantName;
			MerchantVatNumber = invoiceInDb.MerchantVatNumber;
			Units = invoiceInDb.Units;
			State = invoiceInDb.State;
			OcrValue = invoiceInDb.OcrValue;
			ToReimburse = invoiceInDb.ToReimburse;
			IsBillable = invoiceInDb.IsBillable;
			CustomFieldsStr = invoiceInDb.CustomFieldsStr;
			InvoiceSource_Id = invoiceInDb.InvoiceSource_Id;
			CreditSource_Id = invoiceInDb.CreditSource_Id;
			DefaultRate = invoiceInDb.DefaultRate;
			SyncVersion = invoiceInDb.SyncVersion;
			CreationVersion = invoiceInDb.CreationVersion;
			// SyncVersion, CreationVersion and SyncState are copied too, so the combined object
			// has the same sync position as the row it came from.
			SyncState = invoiceInDb.SyncState;
			IsFromEmail = invoiceInDb.IsFromEmail;
			IsFromOcr = invoiceInDb.IsFromOcr;
			OcrGuestsNumber = invoiceInDb.OcrGuestsNumber;
			Source = invoiceInDb.Source;
			PhotoSource = invoiceInDb.PhotoSource;
			HasEmailAttachement = invoiceInDb.HasEmailAttachement;
			Vehicle_Id = invoiceInDb.Vehicle_Id;
			VATAvgRate = invoiceInDb.VATAvgRate;
			VATStr = invoiceInDb.VATStr;
			CategoryExtraDataStr = invoiceInDb.CategoryExtraDataStr;
			FileType = invoiceInDb.FileType;
			AttachedFilesCount = invoiceInDb.AttachedFilesCount;
			CoworkersStr = invoiceInDb.CoworkersStr;
			UniqueExternalKey = invoiceInDb.UniqueExternalKey;
			UploadedFileId = invoiceInDb.UploadedFileId;
			SignatureInfoStr = invoiceInDb.SignatureInfoStr;
			FileHash = invoiceInDb.FileHash;

			// Corresponds to IInvoiceLinks
			Supplier_Id = invoiceInDb.Supplier_Id;

			//Corresponds to IWithSubscriptionData
			SubscriptionStartDate = invoiceInDb.SubscriptionStartDate;
			SubscriptionEndDate = invoiceInDb.SubscriptionEndDate;
			SubscriptionType = invoiceInDb.SubscriptionType;

			//Corresponds to IWithSubStatus
			SubStatus = invoiceInDb.SubStatus;

			//Corresponds to IWithItemizationResult
			ItemizationResult = invoiceInDb.ItemizationResult;

			//Corresponds to IWithImageFeatures
			ImageFeaturesStr = invoiceInDb.ImageFeaturesStr;
			ImageFeaturesInfoStr = invoiceInDb.ImageFeaturesInfoStr;
			SIIInformationStr = invoiceInDb.SIIInformationStr;

			// Corresponds to IInvoiceRawData
			RawOcrResult = invoiceRawData.RawOcrResult;
		}
		#endregion

		#region Properties

		#region IInvoiceRawData
		/// <summary>
		/// This property has no IgnoreDataMember or JsonIgnore attribute, unlike RawOcrResult on
		/// InvoiceRawData.
		/// </summary>
		public string RawOcrResult { get; set; }
		#endregion

		#endregion

		#region Methods
		/// <summary>
		/// True only when the use type that GetUseType finds for this invoice equals
		/// InvoiceUseType.Advance.
		/// </summary>
		public bool IsAdvance()
		{
			return IInvoiceBaseExtensions.GetUseType(this) == InvoiceUseType.Advance;
		}

		/// <summary>
		/// InvoicesHelpersExtenstions.IsPerdiem decides this from CategoryExtraDataStr alone, not
		/// from Category_Id.
		/// </summary>
		public bool IsPerdiem()
		{
			return InvoicesHelpersExtenstions.IsPerdiem(CategoryExtraDataStr);
		}

		/// <summary>
		/// An invoice counts as mileage whenever it has a Vehicle_Id, whatever its category or
		/// amounts.
		/// </summary>
		public bool IsMileage()
		{
			return Vehicle_Id != null;
		}
		#endregion Methods
	}
}
