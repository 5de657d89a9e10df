/*
 * Combines a stored invoice with its resolved related records (category, mission, payment
 * instrument, project, supplier, vehicle), its owner's details, transaction totals and OCR
 * results, and derives the localized strings, colours and read-only state that the UI and JSON
 * output show. The main constructor copies every base field first. It then fills owner data when a
 * user is given, applies per diem settings, and computes the tooltip text once, at the end.
 * Display properties take their culture from the stored language context and fall back to the
 * current ViewModel user. Text lookups do the reverse: they prefer ViewModel.Current.Localization
 * and fall back to the language context, showing raw enum names when neither exists. The static
 * factories return the argument unchanged when it is already of this type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.CrossGuestControl;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.Model.Service;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
	[DebuggerDisplay("Name={Name}; State={StateStr}; Value={Value}{Currency} ~ {ValueInCurrency} ~ {ValueInLocalCurrency}")]
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public partial class ExtendedInvoice : InvoiceWithCategory, IWithTags, IInvoicePublicAPI, IExportableElement
	{
		/// <summary>
		/// Language context used for culture and text lookups when no ViewModel is present; it is
		/// read by GetLocalizationManager, the date and amount formatters and CountryAndCity.
		/// </summary>
		[DataMember(Name = "L")]
		private LocContext locContext;

		/// <summary>
		/// Currency code stored upper-cased by the main constructor; when set, ValueInCurrencyStr
		/// and ValueInCurrencyStrWithCurrency use it instead of the current user's currency.
		/// </summary>
		[DataMember(Name = "C")]
		private string userCurrencyOverride;

		#region Constructors

		/// <summary>
		/// Starts every chained constructor with IsAllowedToUse, IsOwner and CanEdit set to true;
		/// later steps may only narrow IsAllowedToUse.
		/// </summary>
		[JsonConstructor]
		public ExtendedInvoice()
		{
			IsAllowedToUse = true;
			IsOwner = true;
			CanEdit = true;
		}

		/// <summary>
		/// Reuses the source's related records but passes no language context and no user, so owner
		/// fields, tags and transaction totals are left empty. ViewModel.Current and its User must
		/// exist, because the currency override and the permission come from them.
		/// </summary>
		internal ExtendedInvoice(ExtendedInvoice invoiceToClone) : this(
			invoiceToClone,
			invoiceToClone.Category,
			invoiceToClone.Mission,
			invoiceToClone.PaymentInstrument,
			invoiceToClone.Project,
			null,
			ViewModel.Current.User.Currency,
			ViewModel.Current.User.GetIsAllowedToUse())
		{
		}

		/// <summary>
		/// Optional arguments map one to one onto properties; callers that pass them by position
		/// must keep this exact order, as the factories below do.
		/// </summary>
		public ExtendedInvoice(IInvoiceBase invoice, Category category, ExtendedMission mission,
			PaymentInstrument paymentInstrument, Project project, LocContext locContext, string userCurrencyOverride,
			bool isUserAllowedToUse = true, UserAndLogin user = null, SupplierInDb supplier = null, Vehicle vehicle = null,
			decimal? transactionsSumValue = null, decimal? transactionsSumInCurrency = null,
			decimal? transactionsSumInLocalCurrency = null, bool? hasPendingTransactions = null,
			DateTime? transactionPendingEndDate = null, bool getOcrResult = false, bool hasCreditInvoices = false,
			List<Tag> tags = null, IPerdiemConfiguration activePerdiemConfig = null, bool hasWorkflowByVehicle = false,
			Dictionary<string, string> companySubsidiaryConfigSettings = null,
			decimal? deductedValueFromAdvanceInCurrency = null, string elementName = null, decimal? deductedValueFromAdvance = null, decimal? deductedValueFromAdvanceInLocalCurrency = null, decimal? remainingBalance = null, decimal? remainingBalanceInCurrency = null, string rawOcrData = null) : this()
		{
			InvoiceIdShort = invoice.InvoiceIdShort;
			UseType = invoice.GetUseType();
			// A related record is attached only when the invoice carries its id, so a category
			// passed for an invoice with no Category_Id is dropped; Mission is attached
			// unconditionally.
			Category = invoice.Category_Id == null ? null : category;
			Category_Id = invoice.Category_Id;
			Currency = invoice.Currency;
			DateCreation = invoice.DateCreation;
			DateInvoice = invoice.DateInvoice;
			DateUtcOffset = invoice.DateUtcOffset;
			SyncVersion = invoice.SyncVersion;
			CreationVersion = invoice.CreationVersion;
			Description = invoice.Description;
			Id = invoice.Id;
			Source = invoice.Source;
			SignatureInfoStr = invoice.SignatureInfoStr;
			HasPhoto = invoice.HasPhoto;
			HasEmailAttachement = invoice.HasEmailAttachement;
			MerchantAddress = invoice.MerchantAddress;
			MerchantCity = invoice.MerchantCity;
			MerchantCountry = invoice.MerchantCountry;
			MerchantInvoiceId = invoice.MerchantInvoiceId;
			MerchantName = invoice.MerchantName;
			MerchantVatNumber = invoice.MerchantVatNumber;
			MerchantZipCode = invoice.MerchantZipCode;
			Mission = mission;
			Mission_Id = invoice.Mission_Id;
			Name = invoice.Name;
			PaymentInstrument = invoice.PaymentInstrument_Id == null ? null : paymentInstrument;
			PaymentInstrument_Id = invoice.PaymentInstrument_Id;
			Project = invoice.Project_Id == null ? null : project;
			Project_Id = invoice.Project_Id;
			PhotoVersion = invoice.PhotoVersion;
			SyncState = invoice.SyncState;
			Units = invoice.Units;
			Value = invoice.Value;
			ValueInCurrency = invoice.ValueInCurrency;
			ValueInLocalCurrency = invoice.ValueInLocalCurrency;
			ValueToReimburse = invoice.ValueToReimburse;
			ValueToReimburseComputed = invoice.ValueToReimburseComputed;
			ReimbursementRate = invoice.ReimbursementRate;
			State = invoice.State;
			VATStr = invoice.VATStr;
			VATAvgRate = invoice.VATAvgRate;
			CategoryExtraDataStr = invoice.CategoryExtraDataStr;
			FileType = invoice.FileType;
			FileHash = invoice.FileHash;
			AttachedFilesCount = invoice.AttachedFilesCount;
			CoworkersStr = invoice.CoworkersStr;
			CustomFieldsStr = invoice.CustomFieldsStr;
			IsBillable = invoice.IsBillable;
			ToReimburse = invoice.ToReimburse;
			InvoiceSource_Id = invoice.InvoiceSource_Id;
			CreditSource_Id = invoice.CreditSource_Id;
			DefaultRate = invoice.DefaultRate;
			UniqueExternalKey = invoice.UniqueExternalKey;
			UploadedFileId = invoice.UploadedFileId;
			SubStatus = invoice.SubStatus;
			// Transaction totals come from the arguments, not from the invoice, and stay null when
			// the caller does not aggregate them.
			TransactionsSumValue = transactionsSumValue;
			TransactionsSumInCurrency = transactionsSumInCurrency;
			TransactionsSumInLocalCurrency = transactionsSumInLocalCurrency;
			HasPendingTransactions = hasPendingTransactions;
			TransactionPendingEndDate = transactionPendingEndDate;
			SubscriptionStartDate = invoice.SubscriptionStartDate;
			SubscriptionEndDate = invoice.SubscriptionEndDate;
			SubscriptionType = invoice.SubscriptionType;
			PhotoSource = invoice.PhotoSource;
			ImageFeaturesStr = invoice.ImageFeaturesStr;
			ImageFeaturesInfoStr = invoice.ImageFeaturesInfoStr;
			SIIInformationStr = invoice.SIIInformationStr;
			OcrValue = invoice.OcrValue;
			Tags = tags;
			IsFromOcr = invoice.IsFromOcr;
			OcrGuestsNumber = invoice.OcrGuestsNumber;

			// OCR data overrides the OcrValue copied above. The raw text is kept only when
			// getOcrResult is true, and a "Value" field that cannot be parsed sets OcrValue to
			// null.
			if (!string.IsNullOrWhiteSpace(rawOcrData))
			{
				if (getOcrResult)
				{
					RawOcrResult = rawOcrData;
				}
				else
				{
					RawOcrResult = null;
				}

				// Parsing uses NumberStyles.Any with the invariant culture, so "12.50" reads as
				// 12.50 whatever the user's locale is.
				OcrValue = decimal.TryParse(Bratera.Helpers.Helpers.GetFieldValueAnonymouslyFromSerializedJson(rawOcrData,
						"Value"), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture,
					out var ov)
					? ov
					: (decimal?) null;

				// A missing or unparsable "IsCredit" field leaves isCredit false.
				var isCredit = false;
				bool.TryParse(Bratera.Helpers.Helpers.GetFieldValueAnonymouslyFromSerializedJson(rawOcrData, "IsCredit"),
					out isCredit);

				// The amount is negated only when both the OCR data marks a credit and credit
				// invoices are enabled; for example 12.50 with both true becomes -12.50, while a
				// null OcrValue stays null.
				OcrValue = OcrValue * (isCredit & hasCreditInvoices ? -1 : 1);
			}

			// Owner details are filled only when a user is passed; in that case locContext must
			// not be null, since its UserLanguage is read to build the owner's name.
			if (user != null)
			{
				OwnerId = user.Id;
				Manager_Id = user.Manager_Id;
				OwnerFirstName = user.FirstName;
				OwnerLastName = user.LastName;
				OwnerLocalCurrency = user.GetLocalCurrency();
				OwnerFullName = GetUserRealFullName(user, null, locContext.UserLanguage);
				OwnerExternalUserType = user.ExternalUserType;
				// The user's currency is only a fallback for invoices that carry none.
				Currency = Currency ?? user.Currency;
				LocalCurrency = user.GetLocalCurrency();
				OwnerPayId = user.PayId;
				OwnerPayId2 = user.PayId2;
				OwnerPayId3 = user.PayId3;
				OwnerPayId4 = user.PayId4;
				OwnerPayId5 = user.PayId5;
				OwnerPayId6 = user.PayId6;
				OwnerLocalCountry = user.GetLocalCountry();
				OwnerConfigurationSettings = user.GetConfigurationSettings();
				User_Id = user.Id;
				Company_Id = user.Company_Id;
				// ItemizationResult is copied only inside this branch, so without a user it stays
				// null.
				ItemizationResult = invoice.ItemizationResult;
			}

			Supplier = invoice.Supplier_Id == null ? null : supplier;
			Supplier_Id = invoice.Supplier_Id;
			Vehicle = invoice.Vehicle_Id == null ? null : vehicle;
			Vehicle_Id = invoice.Vehicle_Id;
			this.locContext = locContext;
			// Upper-casing makes later comparisons and format lookups independent of the caller's
			// casing; null stays null.
			this.userCurrencyOverride = userCurrencyOverride?.ToUpperInvariant();
			// Both the argument and, when a current user exists, that user's own permission must
			// allow use; with no ViewModel the argument alone decides.
			IsAllowedToUse = isUserAllowedToUse &&
							 (ViewModel.Current == null || ViewModel.Current.User == null ||
							  ViewModel.Current.User.GetIsAllowedToUse());

			// Per diem invoices default their country to the merchant country, and an active
			// configuration replaces it along with the period and per diem type.
			if (category.IsPerDiem())
			{
				PerdiemCountry = invoice.MerchantCountry;

				if (activePerdiemConfig?.IsActive == true)
				{
					PerdiemCountry = activePerdiemConfig.PerdiemCountry;
					// A missing period type in the configuration becomes enum value 0.
					PerdiemCalculationPeriodType = (PerdiemCalculationPeriodType) (activePerdiemConfig
						.PerdiemCalculationPeriodType.HasValue
						? (int) activePerdiemConfig.PerdiemCalculationPeriodType.Value
						: 0);
					PerDiemType = activePerdiemConfig.PerdiemType;
				}
			}

			// Must run after Mission, Vehicle, State, IsFromOcr and the locContext field are set,
			// because getTooltipStateStr reads them all. The result is stored once and is not
			// refreshed when those values change later.
			TooltipStateStr = getTooltipStateStr(hasWorkflowByVehicle);
			
			// An empty dictionary is ignored, so the property keeps its previous value instead of
			// becoming an empty map.
			if (companySubsidiaryConfigSettings != null && !companySubsidiaryConfigSettings.IsNullOrEmpty())
			{
				CompanySubsidiaryConfigSettings = companySubsidiaryConfigSettings;
			}

			DeductedValueFromAdvance = deductedValueFromAdvance;
			DeductedValueFromAdvanceInCurrency = deductedValueFromAdvanceInCurrency;
			DeductedValueFromAdvanceInLocalCurrency = deductedValueFromAdvanceInLocalCurrency;
			RemainingBalance = remainingBalance;
			RemainingBalanceInCurrency = remainingBalanceInCurrency;
			ElementName = elementName;
		}

		// shallow copy
		public ExtendedInvoice ShallowCopy()
		{
			// MemberwiseClone shares every reference-typed member with the original, so lists such
			// as Tags or BrokenRules and records such as Mission are the same objects in both
			// copies.
			return (ExtendedInvoice) this.MemberwiseClone();
		}

		/// <summary>
		/// Builds a new invoice around already chosen records. Mission must be non-null because its
		/// Id is read directly; the other records may be null and then give null ids.
		/// </summary>
		public ExtendedInvoice(Category category, ExtendedMission mission, PaymentInstrument paymentInstrument, SupplierInDb supplier = null, Vehicle vehicle = null, Dictionary<string, string> companySubsidiaryConfigSettings = null, InvoiceUseType? invoiceUseType = null) : this()
		{
			Mission = mission;
			PaymentInstrument = paymentInstrument;
			Category = category;
			Supplier = supplier;
			Vehicle = vehicle;
			Mission_Id = mission.Id;
			PaymentInstrument_Id = paymentInstrument?.Id;
			Category_Id = category?.Id;
			Supplier_Id = supplier?.Id;
			Vehicle_Id = vehicle?.Id;
			UseType = invoiceUseType;

			if (companySubsidiaryConfigSettings != null && !companySubsidiaryConfigSettings.IsNullOrEmpty())
			{
				CompanySubsidiaryConfigSettings = companySubsidiaryConfigSettings;
			}
		}

		/// <summary>
		/// This constructor does not chain to the parameterless one, so IsOwner, CanEdit and
		/// IsAllowedToUse stay false and IsReadOnly is therefore true; Project_Id is also left
		/// unset.
		/// </summary>
		public ExtendedInvoice(Guid id, string name, decimal? value, Project project)
		{
			Id = id;
			Name = name;
			Value = value;
			Project = project;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Defaults the export grouping to the use type unless internal code changes it.
		/// </summary>
		public ExportableElementGroupeType ExportableElementType { get; internal set; } = ExportableElementGroupeType.InvoiceUseType;

		[DataMember] 
		public Project Project { get; internal set; }

		[DataMember] 
		public ExtendedMission Mission { get; internal set; }

		[DataMember] 
		public PaymentInstrument PaymentInstrument { get; internal set; }

		[DataMember] 
		public bool IsOwner { get; set; }

		/// <summary>
		/// Excluded from the SQLite table mapping, but always written to JSON, even when it holds
		/// the default value.
		/// </summary>
		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public HistoryAttributes LogInvoiceAttributes { get; set; }

		[DataMember] 
		public Guid? User_Id { get; set; }

		[DataMember] 
		public Guid? Company_Id { get; set; }

		[DataMember] 
		public bool CanEdit { get; set; }

		[DataMember] 
		public string LocalCurrency { get; set; }

		/// <summary>
		/// Combined into IsReadOnly; when false, ReadOnlyReason reports the not-paid-bill message.
		/// </summary>
		[DataMember] 
		public bool IsAllowedToUse { get; internal set; }

		[DataMember]
		public List<BrokenRule> BrokenRules { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = true)]
		public List<DuplicatedInvoiceDetails> Duplicates { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = true)]
		public List<DuplicatedCrossGuestInvoiceDetails> CrossGuestDuplicates { get; set; }

		[DataMember]
		public SupplierInDb Supplier { get; internal set; }

		[DataMember]
		public Vehicle Vehicle { get; internal set; }

		/// <summary>
		///     Represents aggregated value of all linked transactions in invoice currency
		/// </summary>
		[DataMember]
		public decimal? TransactionsSumValue { get; set; }

		// Represents aggregated value of all linked transactions in transaction currency.
		// Useful to present somewhere in UI transaction in it's own currency
		[DataMember]
		public decimal? TransactionsSumInCurrency { get; set; }

		/// <summary>
		///     Represents aggregated state of all linked transactions
		/// </summary>
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public PaymentState? MinTransactionsPaymentState { get; set; }

		/// <summary>
		/// Set only from the constructor argument, like the other transaction totals.
		/// </summary>
		[DataMember]
		public decimal? TransactionsSumInLocalCurrency { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public List<Tag> Tags { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public string PerdiemCountry { get; set; }

		/// <summary>
		/// Non-nullable, so a missing configuration value appears as enum value 0, not as absent.
		/// </summary>
		[DataMember(IsRequired = false)] 
		public PerdiemCalculationPeriodType PerdiemCalculationPeriodType { get; set; }

		[DataMember(IsRequired = false)] 
		public PerDiemType? PerDiemType { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public LinkedInvoiceAndRestitution BookedInvoicesForAdvances { get; set; }
		
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public decimal? RemainingBalance { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public decimal? RemainingBalanceInLocalCurrency { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public decimal? RemainingBalanceInCurrency { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public decimal? DeductedValueFromAdvanceInLocalCurrency { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public decimal? DeductedValueFromAdvanceInCurrency { get; set; }
		
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public decimal? DeductedValueFromAdvanceInInvoiceCurrency { get; set; }

		[DataMember]
		public string ElementName { get; set; }

		/// <summary>
		/// Neither stored in SQLite nor a data member; it holds the raw OCR text only when the
		/// constructor was asked for it.
		/// </summary>
		[IgnoreAttribute] 
		public string RawOcrResult { get; set; }

		[DataMember]
		public string ItemizationResult { get; set; }

		#endregion

		#region Computed Properties

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public int GuestsCount
		{
			get
			{
				// A null guest list counts as zero guests.
				var guests = this.GetGuests();
				return guests == null ? 0 : guests.Count;
			}
		}

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public decimal FullUnits
		{
			get
			{
				// Delegates the unit computation to the category, passing the unit count and the
				// current guest count.
				return this.Category.GetFullUnits(Units, GuestsCount);
			}
		}

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public string ValueStr
		{
			get
			{
				// The number pattern follows the invoice currency, while the culture comes from
				// the stored language and falls back to the current user's culture; a null Value
				// is shown as 0.
				var localizedNumberFormat =
					ViewModel.GetCurrencyFormatPattern(Currency);
				var cultureInfo =
					Bratera.Foundations.Globalization.BaseLocalizedResourceManager.GetCultureInfo(
						locContext?.UserLanguage);
				if (cultureInfo == null)
				{
					cultureInfo = ViewModel.Current?.User?.GetCulture();
				}

				return (Value ?? 0).ToString(localizedNumberFormat, cultureInfo);
			}
		}

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public string ValueStrWithCurrency
		{
			get
			{
				// In the Ready, Validated, Uploaded and Rejected states the amount is masked as
				// "XX.XX"; the other two "WithCurrency" properties apply the same mask.
				if (State == InvoiceState.Ready || State == InvoiceState.Validated || State == InvoiceState.Uploaded ||
				    State == InvoiceState.Rejected) return "XX.XX";
				return ValueStr + " " + Currency;
			}
		}

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public string ValueInLocalCurrencyStr
		{
			get
			{
				// Formats with the current user's local currency pattern, not with the
				// OwnerLocalCurrency or LocalCurrency stored on this invoice.
				var localizedNumberFormat =
					ViewModel.GetCurrencyFormatPattern(ViewModel.Current?.User?.GetLocalCurrency());
				var cultureInfo =
					Bratera.Foundations.Globalization.BaseLocalizedResourceManager.GetCultureInfo(
						locContext?.UserLanguage);
				if (cultureInfo == null)
				{
					cultureInfo = ViewModel.Current?.User?.GetCulture();
				}

				return (ValueInLocalCurrency ?? 0).ToString(localizedNumberFormat, cultureInfo);
			}
		}

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public string ValueInLocalCurrencyStrWithLocalCurrency
		{
			get
			{
				if (State == InvoiceState.Ready || State == InvoiceState.Validated ||
				    State == InvoiceState.Uploaded || State == InvoiceState.Rejected) return "XX.XX";
				// Without a ViewModel the currency suffix is null and the concatenation leaves
				// only the trailing space.
				return ValueInLocalCurrencyStr + " " + ViewModel.Current?.User?.GetLocalCurrency();
			}
		}

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public bool HasTags => !Tags.IsNullOrEmpty();

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public string ValueInCurrencyStr
		{
			get
			{
				// The stored currency override takes precedence over the current user's currency
				// for the pattern.
				var localizedNumberFormat =
					ViewModel.GetCurrencyFormatPattern(userCurrencyOverride ?? ViewModel.Current?.User?.Currency);
				var cultureInfo =
					Bratera.Foundations.Globalization.BaseLocalizedResourceManager.GetCultureInfo(
						locContext?.UserLanguage);
				if (cultureInfo == null)
				{
					cultureInfo = ViewModel.Current?.User?.GetCulture();
				}

				return (ValueInCurrency ?? 0).ToString(localizedNumberFormat, cultureInfo);
			}
		}

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public string RemainingBalanceStrWithCurrency
		{
			get
			{
				// An absent balance yields an empty string rather than a formatted zero.
				if (!RemainingBalance.HasValue)
				{
					return string.Empty;
				}

				// The balance is labelled with the invoice currency.
				return RemainingBalance.Value.ToStringAmountWithCurrency(Currency);
			}
		}

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public string ValueInCurrencyStrWithCurrency
		{
			get
			{
				if (State == InvoiceState.Ready || State == InvoiceState.Validated || State == InvoiceState.Uploaded ||
				    State == InvoiceState.Rejected) return "XX.XX";
				return ValueInCurrencyStr + " " + (userCurrencyOverride ?? ViewModel.Current?.User?.Currency);
			}
		}

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public virtual string OwnerFirstName { get; set; }
		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public virtual string OwnerPayId { get; set; }
		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public virtual string OwnerPayId2 { get; set; }
		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public virtual string OwnerPayId3 { get; set; }
		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public virtual string OwnerPayId4 { get; set; }
		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public virtual string OwnerPayId5 { get; set; }
		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public virtual string OwnerPayId6 { get; set; }
		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public virtual UserState UserState { get; set; }
		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public virtual string OwnerLocalCountry { get; set; }
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public virtual Dictionary<string, string> OwnerConfigurationSettings { get; set; }

		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public virtual Dictionary<string, string> OwnerValidationSettings { get; set; }
		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public virtual string OwnerLastName { get; set; }
		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public virtual string OwnerLocalCurrency { get; set; }
		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public virtual string OwnerFullName { get; set; }
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public virtual ExternalUserType? OwnerExternalUserType { get; set; }
		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public virtual Dictionary<string, string> CompanySubsidiaryConfigSettings { get; set; }
		[IgnoreAttribute] 
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public Guid? OwnerIKRatesId { get; set; }
		[IgnoreAttribute] 
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public UserType OwnerUserType { get; set; }

		[IgnoreAttribute] 
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public Guid? Reviewer_Id { get; set; }
		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public Guid OwnerId { get; set; }
		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public Guid? Manager_Id { get; set; }

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public bool IsOwnerManager { get; set; }

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public string CountryAndCity
		{
			get
			{
				// Joins the city and the localized country name with ", ", so "Lyon" with a
				// recognised country code gives "Lyon, France", a city alone gives "Lyon" and
				// neither gives "".
				var parts = new List<string>();

				if (!string.IsNullOrWhiteSpace(MerchantCity)) parts.Add(MerchantCity);
				if (!string.IsNullOrWhiteSpace(MerchantCountry))
				{
					if (ViewModel.Current != null)
					{
						// An unknown code adds nothing; the raw code is never shown.
						var country = ViewModel.Current?.Countries?.FirstOrDefault(c => c.Code == MerchantCountry);
						if (country != null) parts.Add(country.Name);
					}
					else
					{
						string countryName = null;

						// Without a ViewModel the country name comes from the countries manager
						// for the stored language; it is skipped when either of them is missing.
						if (Bratera.Foundations.Globalization.CountriesManager.Current != null && locContext?.UserLanguage != null)
						{
							Bratera.Foundations.Globalization.CountriesManager.Current[locContext?.UserLanguage]?.AllCountriesAsDic?.TryGetValue(MerchantCountry,
								out countryName);
						}

						if (countryName != null) parts.Add(countryName);
					}
				}

				return string.Join(", ", parts.ToArray());
			}
		}

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public string DateInvoiceStr
		{
			get
			{
				// Returns null when the invoice has no date, rather than formatting a default.
				if (!this.GetDateInvoice().HasValue) return null;

				var localizedDate =
					Bratera.Foundations.Globalization.BaseLocalizedResourceManager.GetCultureInfo(
						locContext?.UserLanguage);
				if (localizedDate == null)
				{
					localizedDate = ViewModel.Current?.User?.GetCulture();
				}

				return this.GetDateInvoice().Value.ToLocalizedShortDateString(localizedDate);
			}
		}

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public string DateCreationStr
		{
			get
			{
				var localizedDate =
					Bratera.Foundations.Globalization.BaseLocalizedResourceManager.GetCultureInfo(
						locContext?.UserLanguage);
				if (localizedDate == null)
				{
					localizedDate = ViewModel.Current?.User?.GetCulture();
				}

				// DateCreation is always formatted; the culture may be null when neither source
				// provides one.
				return DateCreation.ToLocalizedShortDateString(localizedDate);
			}
		}

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public override bool IsReadOnly => !(!base.IsReadOnly && !IsMissionReadOnly && IsOwner) || !IsAllowedToUse;

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public bool IsMissionReadOnly => Mission?.IsReadOnly == true;

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public string StateStr
		{
			get
			{
				// Checks run in a fixed order: mission state first, then purchase states, then
				// credit states, then the plain invoice key, with enum names used when no
				// localization is available.
				var localizationManager = GetLocalizationManager();

				if (localizationManager == null)
				{
					return State.ToString();
				}

				if (IsMissionReadOnly || Mission?.State == MissionState.Validated)
				{
					// Mission is known to be non-null here because both conditions above require
					// it. A mission awaiting a validator shows the in-validation text; otherwise
					// the key is built from the mission state name.
					return Mission.State.IsInValidationState(Mission.CurrentValidator_Id)
						? localizationManager.GetLocalizedString("mission.State.InValidation")
						: localizationManager.GetLocalizedString($"mission.State.{Mission.State}");
				}

				if (this.GetUseType() == InvoiceUseType.Purchase &&
				    (State == InvoiceState.ValidatedByAccountant || State == InvoiceState.Validated ||
				     State == InvoiceState.Uploaded))
				{
					return localizationManager.GetLocalizedString($"purchase.State.{State}");
				}

				if (this.GetUseType() == InvoiceUseType.Invoice && this.GetIsCredit() &&
				    (State == InvoiceState.Validated || State == InvoiceState.Uploaded || State == InvoiceState.Rejected))
				{
					return localizationManager.GetLocalizedString($"credit.State.{State}");
				}

				// Keys are built from enum names, so State Rejected looks up
				// "invoice.State.Rejected".
				return localizationManager.GetLocalizedString($"invoice.State.{State}");
			}
		}

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public string ReadOnlyReason
		{
			get
			{
				// Null unless the invoice is read-only and localization is available. Mission
				// orders get their own message set, and a missing permission outranks ownership.
				var localizationManager = GetLocalizationManager();

				if (localizationManager != null && IsReadOnly)
				{
					if (this.GetUseType() == InvoiceUseType.MissionOrder)
					{
						if (!IsAllowedToUse)
						{
							return localizationManager.GetLocalizedString("missionOrder.messageReadOnly.NotPaidBill");
						}
						else if (IsOwner)
						{
							return GetReadOnlyMessageOfMissionOrderForOwner(localizationManager);
						}

						return localizationManager.GetLocalizedString("missionOrder.messageReadOnly.NonOwner");
					}

					if (!IsAllowedToUse)
					{
						return localizationManager.GetLocalizedString("invoice.messageReadOnly.NotPaidBill");
					}
					else if (IsOwner)
					{
						// Owners of a locked mission get the mission-based message; the check
						// comes before the state-based message.
						if (IsMissionReadOnly)
							return GetReadonlyMessageForOwner(localizationManager);
						if (this.GetUseType() == InvoiceUseType.Purchase && State == InvoiceState.ValidatedByAccountant)
							return localizationManager.GetLocalizedString(
								$"purchase.messageReadOnly.{State}");
						return localizationManager.GetLocalizedString($"invoice.messageReadOnly.{State}");
					}
					else
					{
						// For non-owners, purchases in upload show their state message, and
						// advance-linked invoices show their own message before the generic one.
						if (this.GetUseType() == InvoiceUseType.Purchase &&
						    (State == InvoiceState.Uploaded || State == InvoiceState.Uploading))
							return localizationManager.GetLocalizedString(
								$"invoice.messageReadOnly.{State}");
						if (IsLinkedToAdvance())
							return localizationManager.GetLocalizedString("invoice.messageReadOnly.InvoiceLinkedToAdvance");
						return localizationManager.GetLocalizedString("invoice.messageReadOnly.NonOwner");
					}
				}
				else return null;
			}
		}

		/// <summary>
		/// A validated mission that still has a current validator reads as in validation; any other
		/// state selects a key from the mission state name.
		/// </summary>
		private string GetReadonlyMessageForOwner(LocalizationManager locManager)
		{
			if (Mission.CurrentValidator_Id.HasValue && Mission.State == MissionState.Validated)
				return locManager.GetLocalizedString("invoice.messageReadOnly.InValidation");
			return locManager.GetLocalizedString($"invoice.messageReadOnly.{Mission.State}");
		}

		private string GetReadOnlyMessageOfMissionOrderForOwner(LocalizationManager locManager)
		{
			if (Mission.CurrentValidator_Id.HasValue && Mission.State == MissionState.Validated)
			{
				return locManager.GetLocalizedString("missionOrder.messageReadOnly.InValidation");
			}
			else
			{
				return locManager.GetLocalizedString($"missionOrder.messageReadOnly.{Mission.State}");
			}
		}

		[DataMember] 
		public string TooltipStateStr { get; private set; }

		/// <summary>
		/// Always uses the serialization palette, so JSON carries the same colour values regardless
		/// of platform.
		/// </summary>
		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public object StateColor => GetStateColor(true);

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public StateStyle StateStyle
		{
			get
			{
				// A locked or validated mission imposes its own style on every invoice it
				// contains.
				if (IsMissionReadOnly || Mission?.State == MissionState.Validated)
				{
					return Mission.GetStateStyle();
				}

				return NoteDeFraisPortable.Model.StateStyle.GetStateStyle(State);
			}
		}

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public bool IsPerDiem => Category.IsPerDiem();

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public string TruncatedName
		{
			get
			{
				if (Name == null) return null;
				// Names longer than 16 characters become their first 13 characters plus "...",
				// which is 16 characters in total; a name of exactly 16 characters is kept whole.
				if (Name.Length > 16) return Name.Substring(0, 13) + "...";
				return Name;
			}
		}

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public bool IsValueInLocalCurrencyUpdated
		{
			get
			{
				// False whenever the rate cannot be computed: Value missing or zero, local value
				// missing, or no default rate.
				if (Value == null || (Value.Value == decimal.Zero) || !ValueInLocalCurrency.HasValue ||
				    !DefaultRate.HasValue) return false;

				// Example: a Value of 100 with a local value of 110 gives newRate 1.100.
				var newRate = Math.Round(ValueInLocalCurrency.Value / Value.Value, 3);

				// Only upward changes count, and only above both 0.001 and 2 percent of the
				// default rate. With DefaultRate 1.05 and newRate 1.1, the difference 0.05 is
				// about 4.76 percent, so the result is true; a newRate of 0.95 gives false.
				return newRate - DefaultRate.Value > new decimal(0.001) && DefaultRate.Value > decimal.Zero &&
				       ((Math.Abs(newRate - DefaultRate.Value)) / DefaultRate) * 100 > new decimal(2);
			}
		}

		[IgnoreAttribute]
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public bool IsValueToReimburseUpdated
		{
			get
			{
				// True only when a reimbursable non-mileage, non-per-diem invoice has both amounts
				// and they differ; HasException relies on this.
				return ToReimburse == true &&
				       !Category.IsMileage() &&
				       !Category.IsPerDiem() &&
				       ValueToReimburse.HasValue &&
				       ValueToReimburseComputed.HasValue &&
				       ValueToReimburseComputed != ValueToReimburse;
			}
		}

		#endregion

		#region Methods

		public bool GetIsAdvance()
		{
			// A null UseType gives false regardless of what GetUseType would return.
			return UseType.HasValue && this.GetUseType() == InvoiceUseType.Advance;
		}

		public bool GetIsTransaction()
		{
			return false;
		}

		public bool GetIsRestitution()
		{
			// An advance counts as a restitution when its mission points to a restitution parent.
			return GetIsAdvance() && Mission?.RestitutionParent_Id != null;
		}

		public bool HasExternalProjectValidatorsOrReviewers(Guid currentUserId)
		{
			// True when the project has a validator or a reviewer other than the given user; a
			// missing project gives false.
			return Project != null &&
			       ((Project.Validator_Id != null && Project.Validator_Id != currentUserId) ||
			        (Project.Reviewer_Id != null && Project.Reviewer_Id != currentUserId));
		}

		public bool HasExternalProjectValidators(Guid currentUserId)
		{
			return Project != null &&
			       Project.Validator_Id != null &&
			       Project.Validator_Id != currentUserId;
		}

		public static ExtendedInvoice GetExtendedInvoiceFromInvoice(Invoice invoice, Category category,
			ExtendedMission mission, PaymentInstrument paymentInstrument, Project project,
			IPerdiemConfiguration activePerdiemConfig,
			decimal? deductedValueFromAdvance = null, decimal? deductedValueFromAdvanceInLocalCurrency = null,
			decimal? deductedValueFromAdvanceInCurrency = null)
		{
			// An object that is already of this type is returned as is, and the other arguments,
			// including the deducted amounts, are ignored.
			var extendedInvoice = invoice as ExtendedInvoice;
			if (extendedInvoice == null)
			{
				// Built with no language context, no currency override and no user, so owner
				// fields stay empty and the tooltip is computed without the vehicle workflow. The
				// positional arguments at the end land on deductedValueFromAdvanceInCurrency,
				// elementName (null), deductedValueFromAdvance and
				// deductedValueFromAdvanceInLocalCurrency.
				extendedInvoice = new ExtendedInvoice(invoice, category, mission, paymentInstrument, project, null, null,
					true, null, null,
					null, null, null, null, null, null, false, false, null, activePerdiemConfig, false, null,
					deductedValueFromAdvanceInCurrency, null, deductedValueFromAdvance, deductedValueFromAdvanceInLocalCurrency);
			}

			return extendedInvoice;
		}

		public static ExtendedInvoice GetExtendedMissionOrderFromInvoice(Invoice invoice, Category category,
			ExtendedMission mission, PaymentInstrument paymentInstrument, Project project)
		{
			var extendedInvoice = invoice as ExtendedInvoice;
			if (extendedInvoice == null)
			{
				// Same reuse rule as above, but without per diem configuration or advance
				// deductions.
				extendedInvoice = new ExtendedInvoice(invoice, category, mission, paymentInstrument, project, null, null);
			}

			return extendedInvoice;
		}

		private LocalizationManager GetLocalizationManager()
		{
			// The ViewModel's localization wins over the stored context; a null result makes
			// callers fall back to enum names.
			if (ViewModel.Current != null)
			{
				return ViewModel.Current.Localization;
			}

			if (locContext != null)
			{
				return LocalizationManager.GetLocalizationManager(locContext);
			}

			return null;
		}

		public decimal GetCurrencyRate(string userCurrency)
		{
			// Returns 1 when the invoice is already in the given currency or its Value is zero;
			// otherwise ValueInCurrency / Value, for example 55 / 50 = 1.1. Both amounts must be
			// present unless the currencies match.
			return Currency == userCurrency || Value.Value == decimal.Zero ? 1 : (ValueInCurrency.Value / Value.Value);
		}

		/// <summary>
		///     Get per diem inflating or negative expenses serialized in CategoryExtraDataStr
		/// </summary>
		public PerDiemExpensesWithExtraData GetPerDiemExpenses()
		{
			// Returns null for non-per-diem categories or empty extra data; otherwise the string
			// is deserialized with System.Text.Json.
			if (!Category.IsPerDiem() || string.IsNullOrEmpty(CategoryExtraDataStr))
				return null;
			return
				CategoryExtraDataStr.FromSerializedString<PerDiemExpensesWithExtraData>(SerializationType
					.SystemTextJson);
		}

		public decimal? GetChangeRate()
		{
			// No rate can be derived without both amounts or with a zero Value.
			if (!ValueInLocalCurrency.HasValue || !Value.HasValue || Value == 0)
				return null;

			var precision = 6;

			if (DefaultRate.HasValue)
			{
				// The precision follows the number of decimals written in DefaultRate, so 1.085
				// gives 3; a whole-number rate has no '.' and keeps the default of 6.
				var stringDefaultRate = DefaultRate.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
				precision = stringDefaultRate.Split('.').ElementAtOrDefault(1)
					?.Length ?? 6;
			}

			// if Value < 8, DefaultRate was rounded to 0.001 because we send a max precision of 2 on Web so verify the calcul to get the right rate.
			if (Value.Value < 8 && DefaultRate != null &&
			    Math.Abs(ValueInLocalCurrency.Value - Value.Value * DefaultRate.Value) <= new decimal(0.005))
				return DefaultRate.Value;

			return Math.Round(ValueInLocalCurrency.Value / Value.Value, precision);
		}

		public void SetOwnerFullName()
		{
			// Leaves an empty name when either part is missing, rather than a half name.
			if (OwnerFirstName == null || OwnerLastName == null) OwnerFullName = string.Empty;
			else OwnerFullName = OwnerFirstName + " " + OwnerLastName;
		}

		public void SetOwnerFullName(string ownerFullName)
		{
			OwnerFullName = ownerFullName;
		}

		public bool HasException()
		{
			// Requires a reimbursement-ceiling rule that allows exceptions and a reimbursed amount
			// that differs from the computed one; null rules in the list are skipped.
			return !BrokenRules.IsNullOrEmpty() &&
			       BrokenRules.Any(r => r != null && r.RuleType == RuleType.ReimbursableByCeiling && r.AllowExceptions == true) &&
			       IsValueToReimburseUpdated;
		}

		public string getTooltipStateStr(bool hasWorkflowByVehicle)
		{
			// Mirrors StateStr's ordering, adding vehicle checks for mileage invoices; the result
			// is cached in TooltipStateStr by the main constructor.
			var localizationManager = GetLocalizationManager();
			if (localizationManager == null)
			{
				return State.ToString();
			}

			if (IsMissionReadOnly || Mission?.State == MissionState.Validated)
			{
				return Mission.State.IsInValidationState(Mission.CurrentValidator_Id)
					? localizationManager.GetLocalizedString("invoice.tooltip.InValidation")
					: // Hack : MissionState.Validated don't use this state before validation because of mobile tooltip 
					localizationManager.GetLocalizedString("invoice.tooltip.mission." + Mission.State);
			}

			if (this.GetUseType() == InvoiceUseType.Purchase &&
			    (State == InvoiceState.ValidatedByAccountant || State == InvoiceState.Validated))
			{
				return localizationManager.GetLocalizedString("purchase.tooltip." + State);
			}

			// A received vehicle that is not approved is reported only when the vehicle workflow
			// is enabled, and this check comes before the generic vehicle issues check.
			if (IsMileage && Vehicle != null && Vehicle.InternalVehicleType == InternalVehicleType.Received &&
			    !(Vehicle.State == VehicleState.Approved) && hasWorkflowByVehicle)
				return localizationManager.GetLocalizedString("invoice.tooltip.vehicle.NotApproved");
			// && binds tighter than ||: a mileage invoice with no vehicle, or one using the
			// owner's own vehicle while Ready, reports vehicle issues.
			if (IsMileage && Vehicle == null ||
			    IsMileage && Vehicle != null && Vehicle.InternalVehicleType == InternalVehicleType.Mine &&
			    State == InvoiceState.Ready)
				return localizationManager.GetLocalizedString("invoice.tooltip.vehicle.Issues");

			if (UseType == InvoiceUseType.Invoice && this.GetIsCredit() &&
			    (State == InvoiceState.ValidatedByAccountant || State == InvoiceState.Validated))
			{
				return localizationManager.GetLocalizedString("credit.tooltip." + State);
			}

			// Ready invoices created from OCR get the key suffixed with "FromOcr", for example
			// "invoice.tooltip.ReadyFromOcr".
			return localizationManager.GetLocalizedString("invoice.tooltip." + State +
			                                              (IsFromOcr && State == InvoiceState.Ready
				                                              ? "FromOcr"
				                                              : ""));
		}

		public object GetStateColor(bool forSerialization)
		{
			// A locked or validated mission supplies the colour; otherwise the colour comes from
			// the old-mobile palette when there is no ViewModel or the value is for serialization,
			// and from the platform palette when not.
			if (IsMissionReadOnly || Mission?.State == MissionState.Validated)
			{
				return Mission.GetStateColor(forSerialization);
			}

			return ViewModel.Current == null || forSerialization
				? NoteDeFraisPortable.Model.StateStyle.GetStateColorForOldMobile(State)
				: ViewModel.Current.GetPlatformSpecificStateColor(State);
		}

		public void SetCategory(Category category)
		{
			// Each setter updates the related record and its id together so the two never diverge;
			// a null record clears the id.
			Category = category;
			Category_Id = category?.Id;
		}

		public void SetPaymentInstrument(PaymentInstrument paymentInstrument)
		{
			PaymentInstrument = paymentInstrument;
			PaymentInstrument_Id = paymentInstrument?.Id;
		}

		public void SetProject(Project project)
		{
			Project = project;
			Project_Id = project?.Id;
		}

		public void SetVehicle(ExtendedVehicle vehicle)
		{
			Vehicle = vehicle;
			Vehicle_Id = vehicle?.Id;
		}

		public void SetMission(ExtendedMission mission)
		{
			Mission = mission;
			// Unlike the other setters, a null mission is not accepted, because its Id is read
			// directly.
			Mission_Id = mission.Id;
		}

		public bool IsLinkedToAdvance()
		{
			// An invoice counts as linked to an advance when it is paid with an advance-type
			// payment instrument.
			return PaymentInstrument != null && PaymentInstrument.InstrumentType == PaymentInstrumentType.Advance;
		}

		public string GetUserRealFullName(UserAndLogin user, string realUserFullName, string language)
		{
			// External users get the given real name when it is not blank; otherwise they get a
			// localized label that depends on whether they are partner users. The constructor
			// passes null as the real name, so external owners always get the label there.
			if (user.IsExternalUser())
			{
				if (!string.IsNullOrWhiteSpace(realUserFullName)) return realUserFullName;

				var finalAccountantUserName =
					LocalizationManager.GetLocalizationManager(new LocContext(language)).GetLocalizedString(
						user.IsPartnerExternalUser() ? "export.externalAccountant" : "export.externalSupportAccountant",
						string.Empty);
				return finalAccountantUserName;
			}

			// Ordinary users keep the name stored on their account.
			return user.FullName;
		}

		#endregion
	}
}
