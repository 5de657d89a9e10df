/*
 * Defines an expense record that is stored as SQLite columns and serialized through data contracts
 * and JSON, together with the arithmetic that derives net, VAT, reimbursed and VAT-claim amounts
 * from it. Several structured values are kept as serialized strings, each with a Get/Set pair that
 * turns it back into objects through REST-type serialization. Amounts exist three ways: Value in
 * the invoice's own Currency, ValueInCurrency and ValueInLocalCurrency, and the ratio of a
 * converted amount to Value serves as the conversion rate for VAT parts. ExtendedInvoice and the
 * image URL read the shared ViewModel.Current, so their results depend on that global state being
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NoteDeFraisPortable.Helpers;
using Bratera.Foundations.DotNetExtensions;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model.Service;
using Bratera.Service.Common;
using System.Runtime.Serialization;
using Bratera.Helpers;
using System.Diagnostics.CodeAnalysis;
using NoteDeFraisPortable.Model.PerDiem;
using Bratera.Common.Taxes;
using System.Globalization;
using SQLite.Net.Attributes;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Archiving;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public partial class Invoice : ABindableWithSyncStateAndReadOnly, IWithCategoryId, IInvoiceBase, IWithIsPerdiem, IWithIsMileage, IWithAttachedFiles, IWithIsAdvance, IWithCustomFields
	{
		const double DefaultOffsetForOldInvoices = 2;

		/// <summary>
		/// Cache behind ExtendedInvoice: filled lazily by the getter or directly by
		/// SetExtendedInvoice, and once non-null it is never refreshed from the view model again.
		/// </summary>
		ExtendedInvoice _extendedInvoice;

		/// <summary>
		/// Both constructors set the same defaults: creation time in UTC, state Validated and
		/// marked to reimburse. A change to one default has to be made in both constructors.
		/// </summary>
		public Invoice(InvoiceUseType invoiceUseType)
		{
			DateCreation = DateTime.UtcNow;
			State = InvoiceState.Validated;
			ToReimburse = true;
			UseType = invoiceUseType;
		}

        /// <summary>
        /// Same defaults as the other constructor, with the use type fixed to Invoice.
        /// </summary>
        public Invoice()
        {
			DateCreation = DateTime.UtcNow;
			State = InvoiceState.Validated;
			ToReimburse = true;
            UseType = InvoiceUseType.Invoice;
        }

        /// <summary>
        /// MemberwiseClone copies fields one by one, so the copy shares every reference-typed
        /// member with the original, including the cached _extendedInvoice.
        /// </summary>
        public Invoice ShallowCopy()
        {
            return (Invoice)this.MemberwiseClone();
        }

        /// <summary>
        /// Nullable, so rows written without a use type read back as null. Both constructors set
        /// it, and GetInvoiceAsExactType fills it from GetUseType() rather than from this property.
        /// </summary>
        [Obsolete("Please do not use this, use GetUseType() instead")]
        [Column(nameof(UseType))]
        [DataMember]
        public InvoiceUseType? UseType { get; set; }

        [Column(nameof(Name))]
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gross amount in the invoice's own Currency. Every conversion rate below divides by it,
        /// and a null or zero Value makes those rates fall back to 1 or the results fall back to 0.
        /// </summary>
        [Column(nameof(Value))]
        [DataMember]
        public decimal? Value { get; set; }

        [Column(nameof(ValueToReimburse))]
        [DataMember]
        public decimal? ValueToReimburse { get; set; }

        /// <summary>
        /// EmitDefaultValue false drops this member from data-contract output while it is null.
        /// </summary>
        [Column(nameof(ValueToReimburseComputed))]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public decimal? ValueToReimburseComputed { get; set; }


        [Column(nameof(ReimbursementRate))]
        [DataMember]
        public decimal? ReimbursementRate { get; set; }

        [Column(nameof(Description))]
        [DataMember]
        public string Description { get; set; }

        [Column(nameof(PaymentInstrument_Id))]
        [DataMember]
        public Guid? PaymentInstrument_Id { get; set; }


        [Column(nameof(Mission_Id)), Indexed]
        [DataMember]
        public Guid Mission_Id { get; set; }



        [Column(nameof(Category_Id))]
        [DataMember]
        public Guid? Category_Id { get; set; }

        [Column(nameof(DateCreation))]
        [DataMember]
        public DateTime DateCreation { get; set; }

        /// <summary>
        /// Written together with DateUtcOffset by SetDateInvoice.
        /// </summary>
        [Obsolete("Please do not use this, use GetDateInvoice() instead to adjust timezone")]
        [Column(nameof(DateInvoice))]
        [DataMember]
        public DateTime? DateInvoice { get; set; }

        [Column(nameof(DateUtcOffset))]
        [DataMember]
        public double? DateUtcOffset { get; set; }

        [Column(nameof(DateInvoiceSortableStr))]
        [DataMember]
        public string DateInvoiceSortableStr { get; set; }

        [Column(nameof(PhotoVersion))]
        [DataMember]
        public long PhotoVersion { get; set; }

        [Column(nameof(HasPhoto))]
        [DataMember]
        public bool HasPhoto { get; set; }       

        [Column(nameof(Currency))]
        [DataMember]
        public string Currency { get; set; }

        /// <summary>
        /// Converted amount whose ratio to Value gives the rate used by the company-currency VAT
        /// and net methods below.
        /// </summary>
        [Column(nameof(ValueInCurrency))]
        [DataMember]
        public decimal? ValueInCurrency { get; set; }

        /// <summary>
        /// Converted amount used the same way by the local-currency methods, which take an owner
        /// currency.
        /// </summary>
        [Column(nameof(ValueInLocalCurrency))]
        [DataMember]
        public decimal? ValueInLocalCurrency { get; set; }

        [Column(nameof(MerchantInvoiceId))]
        [DataMember]
        public string MerchantInvoiceId { get; set; }

        [Column(nameof(MerchantCountry))]
        [DataMember]
        public string MerchantCountry { get; set; }

        [Column(nameof(MerchantCity))]
        [DataMember]
        public string MerchantCity { get; set; }

        [Column(nameof(MerchantZipCode))]
        [DataMember]
        public string MerchantZipCode { get; set; }


        [Column(nameof(MerchantAddress))]
        [DataMember]
        public string MerchantAddress { get; set; }

        [Column(nameof(MerchantName))]
        [DataMember]
        public string MerchantName { get; set; }

        [Column(nameof(MerchantVatNumber))]
        [DataMember]
        public string MerchantVatNumber { get; set; }

        [Column("SignatureInfoStr")]
        [DataMember]
        public string SignatureInfoStr { get; set; }

        [Column(nameof(UploadedFileId))]
        [DataMember]
        public string UploadedFileId { get; set; }

        [Column(nameof(FileHash))]
        [DataMember]
        public string FileHash { get; set; }

        [Column(nameof(Units))]
        [DataMember]
        public decimal? Units { get; set; }

        [Column(nameof(State))]
        [DataMember]
        public InvoiceState State { get; set; }

        [Column(nameof(IsFromEmail))]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public bool IsFromEmail { get; set; }

        [Column(nameof(IsFromOcr))]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public bool IsFromOcr { get; set; }

        [Column(nameof(OcrGuestsNumber))]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public int? OcrGuestsNumber { get; set; }

        [Column(nameof(Source))]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public InvoiceSource? Source { get; set; }

        [Column(nameof(PhotoSource))]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public PhotoSource? PhotoSource { get; set; }

        [Column(nameof(HasEmailAttachement))]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public bool HasEmailAttachement { get; set; }

        [Column(nameof(VATStr))]
        [DataMember]
        public string VATStr { get; set; }

        [Column(nameof(VATAvgRate))]
        [DataMember]
        public decimal? VATAvgRate { get; set; }

        [Column(nameof(AttachedFilesCount))]
        [DataMember]
        public int AttachedFilesCount { get; set; }

        [Column(nameof(CategoryExtraDataStr))]
        [DataMember]
        public string CategoryExtraDataStr { get; set; }

        [Column(nameof(Vehicle_Id))]
        [DataMember]
        public Guid? Vehicle_Id { get; set; }

        [Column(nameof(ToReimburse))]
        [DataMember]
        public bool? ToReimburse { get; set; }

        [Column(nameof(IsBillable))]
        [DataMember]
        public bool? IsBillable { get; set; }

        [Column(nameof(CustomFieldsStr))]
        [DataMember]
        public string CustomFieldsStr { get; set; }

        /// <summary>
        /// The data contract omits a null value, but the JsonProperty setting makes Newtonsoft
        /// write it even when the serializer settings ignore defaults.
        /// </summary>
        [Column(nameof(OcrValue))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public decimal? OcrValue { get; set; }

        [Column(nameof(ImageFeaturesInfoStr))]
        [NotPersisted]
        [DataMember]
        public string ImageFeaturesInfoStr { get; set; }

        /// <summary>
        /// Only carried in serialized data, and only emitted when set.
        /// </summary>
        [NotPersisted]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? HasPendingTransactions { get; set; }

        [NotPersisted]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? TransactionPendingEndDate { get; set; }

        [Column(nameof(DeductedValueFromAdvance))]
        [NotPersisted]
        [DataMember]
        public decimal? DeductedValueFromAdvance { get; set; }

        [DataMember]
        public string ImageFeaturesStr { get; set; }

        [DataMember]
        public string SIIInformationStr { get; set; }

		/// <summary>
		/// Ignore keeps it out of the SQLite table while DataMember still serializes it.
		/// </summary>
		[Ignore]
		[DataMember]
		public string UniqueExternalKey { get; set; }

        /// <summary>
        /// Calls GetValueHT without company settings, so it always takes the
        /// Value-minus-computed-VAT path. It is excluded from both the table and data-contract
        /// output.
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        [Obsolete("Now we use GetValueHT instead, and use companySettings to calculate value ht")]
        public decimal? ValueHT
        {
            get { return GetValueHT(); }
        }

        [Column(nameof(Project_Id))]
        [DataMember]
        public Guid? Project_Id { get; set; }

        [Column(nameof(SubscriptionStartDate))]
        [DataMember]
        public DateTime? SubscriptionStartDate { get; set; }

        [Column(nameof(SubscriptionEndDate))]
        [DataMember]
        public DateTime? SubscriptionEndDate { get; set; }

        [Column(nameof(SubscriptionType))]
        [DataMember]
        public SubscriptionTypeEnum? SubscriptionType { get; set; }

        [DataMember]
        public string ItemizationResult { get; set; }

        /// <summary>
        /// Never returns null from the empty branch: a null or empty string gives a new empty
        /// dictionary. Any other text is deserialized, and a failure there reaches the caller.
        /// </summary>
        public Dictionary<string, string> GetImageFeatures()
        {
            if (!string.IsNullOrEmpty(ImageFeaturesStr))
                return ImageFeaturesStr.FromSerializedString<Dictionary<string, string>>(SerializationType.REST);

            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Counterpart of GetImageFeatures. Both use REST serialization, so a stored value
        /// round-trips between them.
        /// </summary>
        public void SetImageFeatures(Dictionary<string, string> imageFeatures)
        {
            ImageFeaturesStr = SerializationHelpers.ToSerializedString(imageFeatures, SerializationType.REST, false);
        }

        /// <summary>
        /// Whitespace or absent text gives null, and any deserialization exception is swallowed
        /// into null as well. Callers therefore cannot tell corrupt data from missing data.
        /// </summary>
        public SignatureInfo GetSignatureInfo()
        {
            if (string.IsNullOrWhiteSpace(SignatureInfoStr))
                return null;

            try
            {
                return SerializationHelpers.FromSerializedString<SignatureInfo>(SignatureInfoStr, SerializationType.REST);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same pattern as GetImageFeatures: empty text gives an empty list, and there is no try
        /// block, so parse errors propagate.
        /// </summary>
        public List<NotificationMessage> GetImageFeaturesInfo()
        {
            if (!string.IsNullOrEmpty(ImageFeaturesInfoStr))
                return ImageFeaturesInfoStr.FromSerializedString<List<NotificationMessage>>(SerializationType.REST);

            return new List<NotificationMessage>();
        }

        public void SetImageFeaturesInfo(List<NotificationMessage> imageFeatures)
        {
            ImageFeaturesInfoStr = SerializationHelpers.ToSerializedString(imageFeatures, SerializationType.REST, false);
        }

        /// <summary>
        /// Unlike the other getters it has no empty check, so whatever FromSerializedString returns
        /// or throws for null or empty text reaches the caller. T selects the shape to read.
        /// </summary>
        public T GetCategoryExtraData<T>()
        {
            return SerializationHelpers.FromSerializedString<T>(CategoryExtraDataStr, SerializationType.REST);
        }

        /// <summary>
        /// One string holds the extra data for every category kind. Setting it replaces whatever
        /// typed data was stored before.
        /// </summary>
        public void SetCategoryExtraData<T>(T extraData)
        {
            CategoryExtraDataStr = SerializationHelpers.ToSerializedString(extraData, SerializationType.REST, false);
        }

        /// <summary>
        /// Returns null rather than an empty object when nothing is stored, unlike the
        /// image-feature getters.
        /// </summary>
        public SIIInformation GetSIIInformation()
        {
            if (!string.IsNullOrEmpty(SIIInformationStr))
                return SerializationHelpers.FromSerializedString<SIIInformation>(SIIInformationStr, SerializationType.REST);

            return null;
        }

        public void SetSIIInformation(SIIInformation siiInformation)
        {
            SIIInformationStr = SerializationHelpers.ToSerializedString(siiInformation, SerializationType.REST, false);
        }

        [Column(nameof(FileType))]
        [DataMember]
        public string FileType { get; set; }

        [Column(nameof(CoworkersStr))]
        [DataMember]
        public string CoworkersStr { get; set; }

        [Column(nameof(InvoiceSource_Id))]
        [DataMember]
        public Guid? InvoiceSource_Id { get; set; }

        [Column(nameof(CreditSource_Id))]
        [DataMember]
        public Guid? CreditSource_Id { get; set; }

        [Column(nameof(DefaultRate))]
        [DataMember]
        public decimal? DefaultRate { get; set; }

        [Column("Supplier_Id")]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? Supplier_Id { get; set; }

        [Column(nameof(SubStatus))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public SubStatusEnum? SubStatus { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? InvoiceIdShort { get; set; }

        [NotPersisted]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? Owner_Id { get; set; }

        /// <summary>
        /// Mileage, per-diem and mission-order getters all read the same CategoryExtraDataStr.
        /// Which one yields meaningful data depends on what was last stored there.
        /// </summary>
        public MileageExpenses GetMileageExpenses()
        {
            return GetCategoryExtraData<MileageExpenses>();
        }

        public PerDiemExpenses GetPerDiemExpenses()
        {
            return GetCategoryExtraData<PerDiemExpenses>();
        }

        public MissionOrderDetails GetMissionOrderDetails()
        {
            return GetCategoryExtraData<MissionOrderDetails>();
        }

        /// <summary>
        /// Only null is short-circuited to an empty list. An empty string still goes to the
        /// deserializer.
        /// </summary>
        public List<Guest> GetCoworkers()
        {
            if (CoworkersStr is null)
                return new List<Guest>();

            return SerializationHelpers.FromSerializedString<List<Guest>>(CoworkersStr, SerializationType.REST);
        }

        public void SetCoworkers(List<Guest> coworkers)
        {
            CoworkersStr = SerializationHelpers.ToSerializedString(coworkers, SerializationType.REST, false);
        }

        /// <summary>
        /// Only Ready and Validated invoices may be duplicated.
        /// </summary>
        public bool IsDuplicable => this.State == InvoiceState.Ready || this.State == InvoiceState.Validated;

		/// <summary>
		/// True for the Invoiced, Uploaded and ValidatedByAccountant states, or when the owning
		/// mission reached through ExtendedInvoice is read-only. When ExtendedInvoice is null, only
		/// the state decides. The JsonProperty setting keeps it in JSON even when false.
		/// </summary>
		[Ignore]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public override bool IsReadOnly => this.State == InvoiceState.Invoiced || this.State == InvoiceState.Uploaded || this.State == InvoiceState.ValidatedByAccountant || ExtendedInvoice?.Mission?.IsReadOnly == true;
		
		[Ignore]
		public ExtendedInvoice ExtendedInvoice
		{
			// Returns null whenever ViewModel.Current is null, even if SetExtendedInvoice stored a
			// value earlier. A lookup by Id that finds nothing leaves the cache null, so the
			// search repeats on the next access.
			get
			{
				if (ViewModel.Current == null)
				{
					return null;
				}

				if (_extendedInvoice == null && !(ViewModel.Current.ExtendedInvoices?.IsNullOrEmpty() ?? true))
				{
					_extendedInvoice = ViewModel.Current.ExtendedInvoices.FirstOrDefault(e => e.Id == Id);
				}

				return _extendedInvoice;
			}
		}

		/// <summary>
		/// Overrides the cached lookup. Passing null makes the next getter call search
		/// ViewModel.Current again.
		/// </summary>
		public void SetExtendedInvoice(ExtendedInvoice extendedInvoice)
		{
			_extendedInvoice = extendedInvoice;
		}

		/// <summary>
		/// Shows the icon for either the Source enum or the separate IsFromEmail flag.
		/// </summary>
		[Ignore]
		public bool IsFromEmailIconVisible => Source == InvoiceSource.Email || IsFromEmail;

		/// <summary>
		/// Requires a card-sourced invoice whose photo was reconciled from email, and only while
		/// the invoice is still Ready or Validated.
		/// </summary>
		[Ignore]
		public bool IsEmailReconciledIconVisible => Source == InvoiceSource.BrateraCard && PhotoSource == Model.PhotoSource.EmailReconciledWithTransaction && (State == InvoiceState.Ready || State == InvoiceState.Validated);

		/// <summary>
		/// Any non-zero count, including a negative one, shows the icon.
		/// </summary>
		[Ignore]
		public bool IsFileAttachedIconVisible => this.AttachedFilesCount != 0;

		/// <summary>
		/// Null Tags make the ?. chain null, which ?? turns into false, so the icon needs a loaded
		/// ExtendedInvoice with at least one tag.
		/// </summary>
		[Ignore]
		public bool IsTagsIconVisible => ExtendedInvoice != null && (!ExtendedInvoice.Tags?.IsNullOrEmpty() ?? false);

		/// <summary>
		/// An object whose runtime type is exactly Invoice is returned as is, with no copy. Any
		/// other implementation, including a subclass of Invoice, is rebuilt field by field.
		/// Members not listed, such as OcrValue, IsFromOcr, Supplier_Id, the subscription fields,
		/// SIIInformationStr and ItemizationResult, keep constructor defaults. A field added to the
		/// class needs adding here to survive the conversion.
		/// </summary>
		public static Invoice GetInvoiceAsExactType(IInvoiceBaseWithoutRawData invoice)
		{
			if (invoice == null)
			{
				return null;
			}

			return invoice.GetType() != typeof(Invoice)
				? new Invoice
				{
					Category_Id = invoice.Category_Id,
					Currency = invoice.Currency,
					DateCreation = invoice.DateCreation,
					DateInvoice = invoice.DateInvoice,
					DateUtcOffset = invoice.DateUtcOffset,
					SyncVersion = invoice.SyncVersion,
					CreationVersion = invoice.CreationVersion,
					Description = invoice.Description,
					HasPhoto = invoice.HasPhoto,
					Id = invoice.Id,
					Source = invoice.Source,
					PhotoSource = invoice.PhotoSource,
					IsFromEmail = invoice.IsFromEmail,
					OcrGuestsNumber = invoice.OcrGuestsNumber,
					HasEmailAttachement = invoice.HasEmailAttachement,
					MerchantAddress = invoice.MerchantAddress,
					MerchantCity = invoice.MerchantCity,
					MerchantCountry = invoice.MerchantCountry,
					MerchantInvoiceId = invoice.MerchantInvoiceId,
					MerchantName = invoice.MerchantName,
					MerchantZipCode = invoice.MerchantZipCode,
					MerchantVatNumber = invoice.MerchantVatNumber,
					Mission_Id = invoice.Mission_Id,
					Name = invoice.Name,
					PaymentInstrument_Id = invoice.PaymentInstrument_Id,
					PhotoVersion = invoice.PhotoVersion,
					SyncState = invoice.SyncState,
					Units = invoice.Units,
					Value = invoice.Value,
					ValueToReimburse = invoice.ValueToReimburse,
					ValueToReimburseComputed = invoice.ValueToReimburseComputed,
					ReimbursementRate = invoice.ReimbursementRate,
					ValueInCurrency = invoice.ValueInCurrency,
					ValueInLocalCurrency = invoice.ValueInLocalCurrency,
					Vehicle_Id = invoice.Vehicle_Id,
					State = invoice.State,
					VATAvgRate = invoice.VATAvgRate,
					VATStr = invoice.VATStr,
					CategoryExtraDataStr = invoice.CategoryExtraDataStr,
					FileType = invoice.FileType,
					AttachedFilesCount = invoice.AttachedFilesCount,
					CoworkersStr = invoice.CoworkersStr,
					CustomFieldsStr = invoice.CustomFieldsStr,
					Project_Id = invoice.Project_Id,
					ToReimburse = invoice.ToReimburse,
					IsBillable = invoice.IsBillable,
					InvoiceSource_Id = invoice.InvoiceSource_Id,
					CreditSource_Id = invoice.CreditSource_Id,
					DefaultRate = invoice.DefaultRate,
					UseType = invoice.GetUseType(),
					SignatureInfoStr = invoice.SignatureInfoStr,
					UploadedFileId = invoice.UploadedFileId,
					SubStatus = invoice.SubStatus,
					ImageFeaturesStr = invoice.ImageFeaturesStr,
					HasPendingTransactions = invoice.HasPendingTransactions,
					TransactionPendingEndDate = invoice.TransactionPendingEndDate,
				} 
				: invoice as Invoice;
		}

		/// <summary>
		/// Lower-case extensions without a dot. GetFileTypeIsImage lower-cases FileType before the
		/// lookup.
		/// </summary>
		public static readonly string[] ImageFileTypes = { "bmp", "jpeg", "jpg", "gif", "png" };

        /// <summary>
        /// A null FileType counts as an image. For example "JPG" matches after lower-casing, while
        /// "pdf" does not.
        /// </summary>
        public bool GetFileTypeIsImage()
        {
            return FileType == null || ImageFileTypes.Contains(FileType.ToLowerInvariant());
        }

        public bool HasPhotoAndIsImage()
        {
            return HasPhoto && GetFileTypeIsImage();
        }

        /// <summary>
        /// Returns an empty string when there is no base URL or no logged-in user. Otherwise it
        /// takes the token from ViewModel.Current.User.
        /// </summary>
        public string GetImageUrl(string baseUrl, bool getPdfAsPreviewImage, int? width, int? height)
        {
            if (string.IsNullOrEmpty(baseUrl) || ViewModel.Current?.User == null)
            {
                return string.Empty;
            }

            return GetImageUrl(baseUrl, ViewModel.Current.User.UserToken, getPdfAsPreviewImage, width, height);
        }

        /// <summary>
        /// baseUrl is concatenated as is, so it must end with a path separator. Values are
        /// formatted with the invariant culture and are not URL-encoded. A null width or height
        /// renders as an empty parameter, and the flag renders as True or False.
        /// </summary>
        public string GetImageUrl(string baseUrl, string userToken, bool getPdfAsPreviewImage, int? width, int? height)
        {
            return string.Format(CultureInfo.InvariantCulture, baseUrl + "image/?userToken={0}&imageId={1}&width={2}&height={3}&getPdfAsPreviewImage={4}", userToken, Id, width, height, getPdfAsPreviewImage);
        }

        /// <summary>
        /// Asks the server for a PDF preview whenever the invoice has no image photo, fitted in a
        /// 1024 by 1024 box. IgnoreDataMember keeps it out of serialized data.
        /// </summary>
        [IgnoreDataMember]
        public string ImageUrl => GetImageUrl(ViewModel.Current?.Service?.BaseUrl, !HasPhotoAndIsImage(), 1024, 1024);

        /// <summary>
        /// A missing unit count means one unit.
        /// </summary>
        public decimal GetUnits()
        {
            return Units ?? 1;
        }

        /// <summary>
        /// Scales the net amount by the reimbursed share of Value. Example: Value 120 with 20 VAT
        /// gives net 100; at a reimbursement rate of 0.5 the reimbursed value is 60, so 100 * 60 /
        /// 120 = 50. The zero guard prevents division by zero, and toCurrency only controls the
        /// rounding of the reimbursed part.
        /// </summary>
        public decimal GetValueHTToReimburseInInvoiceCurrency(string toCurrency, Dictionary<string, string> companySettings = null, bool doRound = true)
        {
            if (Value == null || Value == 0)
                return 0;
            return (GetValueHT(companySettings) ?? 0) * GetValueToReimburseInInvoiceCurrency(toCurrency, doRound) / Value.Value;
        }

        /// <summary>
        /// Returns 0 when no converted amount exists. Otherwise the rounded or unrounded net in
        /// that currency is multiplied by the reimbursement rate, and the product itself is not
        /// rounded again.
        /// </summary>
        public decimal GetValueHTToReimburseInCurrency(string toCurrency, Dictionary<string, string> companySettings = null, bool doRound = true)
        {
            if (ValueInCurrency == null || ValueInCurrency == 0)
                return 0;
            return GetValueHTInCurrency(toCurrency, companySettings, doRound) * this.GetReimbursmentRate();
        }

        /// <summary>
        /// Same shape as GetValueHTToReimburseInCurrency, but based on ValueInLocalCurrency.
        /// </summary>
        public decimal GetValueHTToReimburseInLocalCurrency(string toCurrency, Dictionary<string, string> companySettings = null, bool doRound = true)
        {
            if (ValueInLocalCurrency == null || ValueInLocalCurrency == 0)
                return 0;
            return GetValueHTInLocalCurrency(toCurrency, companySettings, doRound) * this.GetReimbursmentRate();
        }
        
        /// <summary>
        /// The rate becomes 0 when the invoice is not to be reimbursed, and a null Value counts as
        /// 0. Example: Value 80 at rate 0.75 gives 60, rounded for toCurrency when doRound is set.
        /// </summary>
        public decimal GetValueToReimburseInInvoiceCurrency(string toCurrency, bool doRound = true)
        {
            var valueReimbursed = Value.GetValueOrDefault() * (this.GetIsToReimburse() ? this.GetReimbursmentRate() : 0);
            return doRound ? valueReimbursed.RoundForCurrency(toCurrency) : valueReimbursed;
        }

        /// <summary>
        /// Three outcomes. With no Value or no VAT, Value is returned unchanged, possibly null.
        /// Without settings, or when the settings do not call for stored taxable amounts, the
        /// result is Value minus the computed VAT, for example 120 - 20 = 100. Otherwise the stored
        /// taxable amounts plus tips plus the VAT-free amount are summed. That last path needs at
        /// least one rate, else it falls through to Value, and a null TaxableAmounts array makes
        /// the sum null.
        /// </summary>
        public decimal? GetValueHT(Dictionary<string, string> companySettings = null)
        {
            var vat = this.GetVAT();
            if (Value != null && vat != null)
            {
                if (companySettings.IsNullOrEmpty() || !vat.ShouldUseStoredTaxableAmounts(companySettings))
                {
                    return Value - vat.GetComputedTVA();
                }
                else if (!vat.Rates.IsNullOrEmpty())
                {
                    return vat.TaxableAmounts?.Sum() + vat.Tips + vat.VatFreeAmount;
                }
            }

            return Value;
        }

        /// <summary>
        /// Stored-amount path: the invoice-currency net is multiplied by the conversion rate, and a
        /// null product becomes 0. Other path: the converted VAT is subtracted from
        /// ValueInCurrency. Example: Value 120, ValueInCurrency 132 and computed VAT 20 give a rate
        /// of 1.1 and converted VAT 22, so the result is 110.
        /// </summary>
        public decimal GetValueHTInCurrency(string toCurrency, Dictionary<string, string> companySettings = null, bool doRound = true)
        {
            var result = (!companySettings.IsNullOrEmpty() && this.GetVAT().ShouldUseStoredTaxableAmounts(companySettings))
                ? GetConversionRate(ValueInCurrency, toCurrency) * GetValueHT(companySettings) ?? 0
                : ValueInCurrency == null || ValueInCurrency == 0 ? 0
                : ValueInCurrency.Value - GetVATValueInCurrency(toCurrency, doRound);
            return doRound ? result.RoundForCurrency(toCurrency) : result;
        }

        /// <summary>
        /// Same as GetValueHTInCurrency for the local amount. The VAT subtracted here is always
        /// rounded, because GetVATValueInLocalCurrency uses the default rounding; doRound only
        /// affects the final result.
        /// </summary>
        public decimal GetValueHTInLocalCurrency(string toCurrency, Dictionary<string, string> companySettings = null, bool doRound = true)
        {
            var result = (!companySettings.IsNullOrEmpty() && this.GetVAT().ShouldUseStoredTaxableAmounts(companySettings))
                ? GetConversionRate(ValueInLocalCurrency, toCurrency) * GetValueHT(companySettings) ?? 0
                : ValueInLocalCurrency == null || ValueInLocalCurrency == 0 ? 0
                : ValueInLocalCurrency.Value - GetVATValueInLocalCurrency(toCurrency);
            return doRound ? result.RoundForCurrency(toCurrency) : result;
        }

        /// <summary>
        /// Converts the computed VAT total into the company currency, then rounds the already
        /// rounded value again when doRound is set.
        /// </summary>
        public decimal GetVATValueInCurrency(string companyCurrency, bool doRound = true)
        {
            var result = GetVATValueIn(ValueInCurrency, companyCurrency, doRound);
            return doRound ? result.RoundForCurrency(companyCurrency) : result;
        }

        // Can be null if ValueInCurrency or VAT are null.
        public VAT GetVATInCurrency(string companyCurrency, bool doRound = true)
        {
            if (ValueInCurrency != null && Value != null)
            {
                var vatComponent = this.GetVAT();
                if (vatComponent != null)
                {
                    if (companyCurrency == Currency) return vatComponent;

                    var conversionRate = GetConversionRate(ValueInCurrency, companyCurrency);

                    var convertedTip = vatComponent?.Tips * conversionRate;
                    var convertedVatFreeAmount = vatComponent?.VatFreeAmount * conversionRate;
                    var convertedValues = new decimal[vatComponent.Values.Length];
                    var convertedTaxableAmounts = vatComponent.TaxableAmounts != null && !vatComponent.TaxableAmounts.IsNullOrEmpty()
                        ? new decimal?[vatComponent.TaxableAmounts.Length]
                        : default;
                    // TaxableAmounts is indexed by each position of Values, so when present it
                    // must be at least as long as Values.
                    for (int i = 0; i < vatComponent.Values.Length; i++)
                    {
                        var convertedValue = conversionRate * vatComponent.Values[i];
                        convertedValues[i] = doRound ? convertedValue.RoundForCurrency(companyCurrency) : convertedValue;

                        var taxableAmount = vatComponent.TaxableAmounts?[i];
                        if (taxableAmount != null)
                        {
                            var convertedTaxableAmount = conversionRate * taxableAmount;
                            convertedTaxableAmounts[i] = doRound ? convertedTaxableAmount.RoundForCurrency(companyCurrency) : convertedTaxableAmount;
                        }
                    }

                    return new VAT(
                        convertedValues,
                        vatComponent.Rates,
                        doRound ? convertedVatFreeAmount.RoundForCurrency(companyCurrency) : convertedVatFreeAmount,
                        doRound ? convertedTip.RoundForCurrency(companyCurrency) : convertedTip,
                        convertedTaxableAmounts
                        );
                }
            }
            return null;
        }

        /// <summary>
        /// Equal owner and company currencies delegate to the company conversion, so
        /// ValueInCurrency is used rather than ValueInLocalCurrency. An owner currency equal to the
        /// invoice currency returns the unconverted VAT.
        /// </summary>
        public VAT GetVATInLocalCurrency(string ownerCurrency, string companyCurrency, bool doRound = true)
        {
            if (ownerCurrency == companyCurrency) return this.GetVATInCurrency(companyCurrency, doRound);
            if (ValueInLocalCurrency != null && Value != null)
            {
                var vatComponent = this.GetVAT();
                if (vatComponent != null)
                {
                    if (ownerCurrency == Currency) return vatComponent;

                    var conversionRate = GetConversionRate(ValueInLocalCurrency, ownerCurrency);

                    var convertedTip = vatComponent?.Tips * conversionRate;
                    var convertedVatFreeAmount = vatComponent?.VatFreeAmount * conversionRate;
                    var convertedValues = new decimal[vatComponent.Values.Length];
                    var convertedTaxableAmounts = vatComponent.TaxableAmounts != null && !vatComponent.TaxableAmounts.IsNullOrEmpty()
                        ? new decimal?[vatComponent.TaxableAmounts.Length]
                        : default;
                    for (int i = 0; i < vatComponent.Values.Length; i++)
                    {
                        var convertedValue = conversionRate * vatComponent.Values[i];
                        convertedValues[i] = doRound ? convertedValue.RoundForCurrency(ownerCurrency) : convertedValue;

                        var taxableAmount = vatComponent.TaxableAmounts?[i];
                        if (taxableAmount != null)
                        {
                            var convertedTaxableAmount = conversionRate * taxableAmount;
                            convertedTaxableAmounts[i] = doRound ? convertedTaxableAmount.RoundForCurrency(ownerCurrency) : convertedTaxableAmount;
                        }
                    }

                    return new VAT(
                        convertedValues,
                        vatComponent.Rates,
                        doRound ? convertedVatFreeAmount.RoundForCurrency(ownerCurrency) : convertedVatFreeAmount,
                        doRound ? convertedTip.RoundForCurrency(ownerCurrency) : convertedTip,
                        convertedTaxableAmounts
                        );
                }
            }
            return null;
        }

        /// <summary>
        /// Multiplies every monetary part of the given VAT by the reimbursement rate and rounds
        /// each part for the given currency. Rates stay as they are, and a null VAT gives null.
        /// </summary>
        private VAT GetVatToReimburse(VAT vat, string currency, bool doRound)
        {
            if (vat != null)
            {
                var reimbursmentRate = this.GetReimbursmentRate();

                var valuesReimbursed = new decimal[vat.Values.Length];
                var taxableAmountsReimbursed = !vat.TaxableAmounts.IsNullOrEmpty()
                    ? new decimal?[vat.TaxableAmounts.Length]
                    : default;
                for (int i = 0; i < vat.Values.Length; i++)
                {
                    var valueReimbursed = reimbursmentRate * vat.Values[i];
                    valuesReimbursed[i] = doRound ? valueReimbursed.RoundForCurrency(currency) : valueReimbursed;

                    // Positions whose taxable amount is null stay null in the reimbursed array.
                    if (vat.TaxableAmounts?[i] != null)
                    {
                        var taxableAmountReimbursed = reimbursmentRate * vat.TaxableAmounts[i];
                        taxableAmountsReimbursed[i] = doRound ? taxableAmountReimbursed.RoundForCurrency(currency) : taxableAmountReimbursed;
                    }
                }

                var vatFreeAmountReimbursed = reimbursmentRate * vat?.VatFreeAmount;
                var tipReimbursed = reimbursmentRate * vat?.Tips;

                VAT vatReimbursed = new VAT(
                    valuesReimbursed,
                    vat.Rates,
                    doRound ? vatFreeAmountReimbursed.RoundForCurrency(currency) : vatFreeAmountReimbursed,
                    doRound ? tipReimbursed.RoundForCurrency(currency) : tipReimbursed,
                    taxableAmountsReimbursed);


                return vatReimbursed;
            }
            else
                return null;
        }

        /// <summary>
        /// Applies the reimbursement rate to the VAT in the invoice's own currency.
        /// </summary>
        public VAT GetVATToReimburse(bool doRound = true)
        {
            VAT vat = this.GetVAT();
            return GetVatToReimburse(vat, Currency, doRound);
        }

        /// <summary>
        /// The conversion step always rounds, whatever doRound says; doRound only governs the
        /// rounding after the reimbursement rate is applied.
        /// </summary>
        public VAT GetVATIncurrencyToReimburse(string companyCurrency, bool doRound = true)
        {
            var vat = GetVATInCurrency(companyCurrency, true);
            return GetVatToReimburse(vat, companyCurrency, doRound);
        }

        /// <summary>
        /// As with the company-currency variant, the conversion is always rounded and doRound only
        /// governs the reimbursed parts.
        /// </summary>
        public VAT GetVATInLocalCurrencyToReimburse(string ownerCurrency, string companyCurrency, bool doRound = true)
        {
            var vat = GetVATInLocalCurrency(ownerCurrency, companyCurrency, true);
            return GetVatToReimburse(vat, ownerCurrency, doRound);
        }

        /// <summary>
        /// Always rounds, because no doRound argument is passed to GetVATValueIn.
        /// </summary>
        public decimal GetVATValueInLocalCurrency(string userLocalCurrency)
        {
            return GetVATValueIn(ValueInLocalCurrency, userLocalCurrency);
        }

        /// <summary>
        /// Returns 0 when the target amount or Value is missing. A missing VAT contributes 0.
        /// Otherwise the computed VAT is multiplied by the conversion rate: for example a VAT of 10
        /// with ValueInCurrency 110 and Value 100 gives 11.
        /// </summary>
        private decimal GetVATValueIn(decimal? valueInToCurrency, string toCurrency, bool doRound = true)
        {
            if (valueInToCurrency != null && Value.HasValue)
            {
                var vat = this.GetVAT();
                var valueWithoutTax = vat?.GetComputedTVA() ?? 0;

                var conversionRate = GetConversionRate(valueInToCurrency, toCurrency);
                var valueW = conversionRate * valueWithoutTax;

                return doRound ? valueW.RoundForCurrency(toCurrency) : valueW;
            }

            return 0;
        }

        /// <summary>
        /// Example: Value 50 with a target amount of 60 gives 1.2. The rate is 1 when the
        /// currencies match, when Value is null or zero, or when the target amount is missing.
        /// </summary>
        private decimal GetConversionRate(decimal? valueInToCurrency, string toCurrency)
        {
            return this.Currency != toCurrency && Value.HasValue && Value != 0 && valueInToCurrency.HasValue
                ? valueInToCurrency.Value / Value.Value
                : 1m;
        }

        /// <summary>
        /// With preserveOffset, an existing offset is kept and the helper's current offset only
        /// fills a missing one. Without it, the offset is always replaced. Either way DateInvoice
        /// is overwritten, even with null.
        /// </summary>
        public void SetDateInvoice(DateTime? dateInvoice, bool preserveOffset = false)
        {
            DateInvoice = dateInvoice;
            if (preserveOffset)
                DateUtcOffset = DateUtcOffset ?? Bratera.Helpers.Helpers.GetDateUtcOffset();
            else
                DateUtcOffset = Bratera.Helpers.Helpers.GetDateUtcOffset();
        }

        /// <summary>
        /// Compares magnitudes, so signs do not matter. Example: a converted value of 15 against 20
        /// to reimburse gives true. If either value is null the result is false.
        /// </summary>
        public bool IsFlatRateNotReached(decimal? invoiceValueInCurrency, decimal? invoiceValueToReimburse)
        {
            return invoiceValueInCurrency != null && invoiceValueToReimburse != null &&
                Math.Abs((decimal)invoiceValueInCurrency) < Math.Abs((decimal)invoiceValueToReimburse);
        }

        /// <summary>
        /// Returns 0 when a reimbursable invoice has exactly 0 to reimburse. If the invoice is not
        /// reimbursable, or the flat rate exceeds the converted value, the full ValueInCurrency is
        /// used as the reimbursed amount, so the share becomes 1. The claim rate is a percentage.
        /// Example: rate 100, ValueInCurrency 120, 60 reimbursed and VAT 20 give 100 * 0.5 = 50,
        /// then 50 * 20 / 100 = 10.
        /// </summary>
        public decimal GetVatClaimValue(string accountingCountryCode, string currency, decimal vatValue, decimal? claimRate, string vatClaimRatesStr, DateTime? dateInvoice, bool doRound = true, bool includeReiumbursementRate = true, bool isRecoverable = false)
        {
            decimal? valueToReimburse = this.GetValueToReimburse();
            if (this.GetIsToReimburse() && valueToReimburse.HasValue && valueToReimburse.Value == 0)
            {
                return 0;
            }

            decimal vatClaimRate = CategoriesHelper.GetVatClaimRate(
                accountingCountryCode,
                this?.MerchantCountry,
                claimRate,
                vatClaimRatesStr,
                dateInvoice,
                this.IsPurchaseUseType(),
                isRecoverable);

            decimal? invoiceValueInCurrency = ValueInCurrency;

            if (!this.GetIsToReimburse() || IsFlatRateNotReached(invoiceValueInCurrency, valueToReimburse))
            {
                valueToReimburse = invoiceValueInCurrency;
            }

            // Apply the reimbursement rate in case of proportional reimbursement
            if (invoiceValueInCurrency.HasValue && valueToReimburse.HasValue && includeReiumbursementRate)
            {
                if (invoiceValueInCurrency.Value != 0)
                    vatClaimRate *= valueToReimburse.Value / invoiceValueInCurrency.Value;
                else
                    vatClaimRate = 0;
            }

            var vatClaimValue = vatClaimRate * vatValue / 100;

            return doRound
                ? vatClaimValue.RoundForCurrency(currency)
                : vatClaimValue;
        }

        /// <summary>
        /// Sums one claim per VAT rate, with each part rounded separately. A rate without a
        /// matching entry in Values contributes 0. An override claim rate applies to every rate;
        /// otherwise the category's per-rate claim rate is used. A null VAT or empty Rates gives 0.
        /// </summary>
        public decimal GetVatClaimValue(string accountingCountryCode, string currency, VAT vat, ICategorySettings category, DateTime? dateInvoice, decimal? overrideClaimRate = default)
        {
            if (vat?.Rates.IsNullOrEmpty() ?? true)
            {
                return 0;
            }
            else
            {
                decimal vatClaimValue = default;
                for (int i = 0; i < vat.Rates.Length; i++)
                {
                    decimal rate = vat.Rates[i];
                    decimal ratevalue = vat.Values.Length > i ? vat.Values[i] : 0;

                    vatClaimValue += GetVatClaimValue(
                        accountingCountryCode,
                        currency,
                        ratevalue,
                        overrideClaimRate ?? category?.GetVatClaimRate(rate),
                        category?.VatClaimRatesStr,
                        dateInvoice);
                }

                return vatClaimValue;
            }
        }

        /// <summary>
        /// Uses a single claim rate for the whole VAT total and always rounds the result.
        /// </summary>
        [Obsolete("To evolve to be claimRate per vatRate")]
        public decimal GetVatClaimValue(string accountingCountryCode, string currency, decimal totalVAT, ICategorySettings category, DateTime? dateInvoice, decimal? overrideClaimRate = default, bool isPurchaseContext = false, bool includeReiumbursementRate = true, bool isRecoverable = false)
        {
            return this.GetVatClaimValue(accountingCountryCode, currency, totalVAT,
                overrideClaimRate ?? category?.VatClaimRate, category?.VatClaimRatesStr, dateInvoice, includeReiumbursementRate: includeReiumbursementRate,
                isRecoverable: isRecoverable,
                doRound: true);
        }

        /// <summary>
        /// Only purchase-type invoices still in the Ready state qualify.
        /// </summary>
        public bool CanUpdateInvoiceStateForPurchaseValidator()
        {
            return this.IsPurchaseUseType() && State == InvoiceState.Ready;
        }

        public decimal GetTipsValue(VAT vat)
        {
            return vat?.Tips ?? 0;
        }

        /// <summary>
        /// The start date is the offset-adjusted invoice date from GetDateInvoice.
        /// </summary>
        public DateTime? GetStartDate()
        {
            return this.GetDateInvoice();
        }

        /// <summary>
        /// Only mission orders have an end date, read from their extra data and adjusted by
        /// GetDateWithOffset. Every other use type returns null.
        /// </summary>
        public DateTime? GetEndDate()
        {
            if (UseType == InvoiceUseType.MissionOrder)
            {
                return this.GetDateWithOffset(GetCategoryExtraData<MissionOrderDetails>()?.EndDate);
            }

            return default;
        }

        /// <summary>
        /// Auto-selection needs exactly one candidate, and either a new item or an editable invoice
        /// in the Ready or Validated state.
        /// </summary>
        public bool CanAutoSetPickerValue(bool isNewItem, IEnumerable<IWithId> items)
        {
            return (isNewItem || (!IsReadOnly && (State == InvoiceState.Ready || State == InvoiceState.Validated))) && !items.IsNullOrEmpty() && items.Count() == 1;
        }

        public Guid? GetProjectId()
        {
            return Project_Id;
        }

        public int? GetAttachedFilesCount()
        {
            return AttachedFilesCount;
        }

        /// <summary>
        /// A null count is stored as 0.
        /// </summary>
        public void SetAttachedFilesCount(int? attachedFilesCount)
        {
            AttachedFilesCount = attachedFilesCount ?? 0;
        }

        public Guid? GetCategoryIdIfNeeded()
        {
            return Category_Id;
        }

        /// <summary>
        /// Attachment events for plain invoices refer to the invoice itself. For other use types
        /// they refer to the owning mission.
        /// </summary>
        public Guid GetElementIdForAttachementEvent()
        {
            return this.GetUseType() == InvoiceUseType.Invoice ? Id : Mission_Id;
        }

        public bool IsPerdiem()
        {
            return CategoryExtraDataStr.IsPerdiem();
        }

        /// <summary>
        /// Explicit interface implementations below treat a null answer from the extension as
        /// false.
        /// </summary>
        bool IWithIsMileage.IsMileage()
        {
            return this.GetIsMileage().GetValueOrDefault();
        }

        bool IWithIsAdvance.IsAdvance()
        {
            return this.GetIsAdvance().GetValueOrDefault();
        }
    }
}
