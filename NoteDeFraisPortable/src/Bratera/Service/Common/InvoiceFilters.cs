/*
 * Holds invoice search criteria that travel through a data contract, and tells the query side
 * which extra tables it must join. The constructor stores its optional arguments in properties and
 * passes only the start and end dates on to DateFilters. NeedsUsersJoin, NeedsLoginJoin and
 * NeedsCategoryJoin read those properties, plus the inherited LuceneQuery text, to decide on
 * joins. DoesElementUseCategories feeds the category decision. Company settings travel as one
 * serialized string, converted by the Get and Set pair at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.Serialization;

using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{

    /// <summary>
    /// The serializer matches contracts by name and namespace, and all three filter classes here
    /// share this namespace. Changing it breaks exchange with peers that still expect the current
    /// one.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class InvoiceFilters : DateFilters
    {
        /// <summary>
        /// A positional call must follow this parameter order, which differs from the assignment
        /// order below; for example, missionIdShort is declared late but assigned first. Most
        /// parameters default to null. The exceptions are isForExportSepaAdvance, which defaults to
        /// false, and the two Bring flags, which are plain bools defaulting to false.
        /// </summary>
        public InvoiceFilters
            (
            Guid? missionId = null,
            Guid? categoryId = null,
            string invoiceNameSubString = null,
            DateTime? startDate = null,
            DateTime? endDate = null,
            MissionState? missionState = null,
            List<InvoiceState> invoiceStates = null,
            SyncState? syncState = null,
            bool? toReimburse = null,
            decimal? valueInCurrency = null,
            ValueOperators? invoiceValueOperator = null,
            Guid? userId = null,
            Guid? projectId = null,
            Guid? customFieldId = null,
            Guid? customFieldValueId = null,
            bool? isBillable = null,
            DateFilterType? dateFilterType = null,
            List<string> merchantCountries = null,
            List<string> currencies = null,
            string language = null,
            string fileType = null,
            string missionIdShort = null,
            List<ExportableElementType> exportableElementUseTypesToGet = null,
            Guid? supplierId = null,
            List<Guid> invoiceIds = null,
            SubStatusEnum? subStatus = null,
            bool? isExportedToIntegration = null,
            string merchantName = null,
            string merchantInvoiceId = null,
            string vatCode = null,
            ValueOperators? invoiceValueHTOperator = null,
            decimal? valueHTInInvoiceCurrency = null,
            ValueOperators? invoiceVatRateOperator = null,
            decimal? vatRate = null,
            ValueOperators? invoiceVatValueOperator = null,
            decimal? vatValue = null,
            List<Guid> simpleTagsIds = null,
            List<Guid> missionsIds = null,
            List<Guid> usersIds = null,
            List<InvoiceSource> invoiceSources = null,
            Guid? missionOrderId = null,
            string ownerMail = null,
            string ownerPayId = null,
            string ownerPayId2 = null,
            string ownerPayId3 = null,
            string ownerPayId4 = null,
            string ownerPayId5 = null,
            string ownerPayId6 = null,
            string companyConfigurationSettingsStr = null,
            DateTime? creationStartDate = null,
            DateTime? creationEndDate = null,
            bool? bringRestitution = null,
            bool bringActiveMissionsForAdmin = false,
            bool bringUntaggedInvoices = false,
            Guid? advanceDetailsId = null,
            bool? isForExportSepaAdvance = false)
            : base(startDate, endDate)
        {

            Mission_IdShort = missionIdShort;
            Mission_Id = missionId;
            Category_Id = categoryId;
            InvoiceNameSubString = invoiceNameSubString;
            MissionState = missionState;
            // Lists are stored by reference, not copied, so a caller that later changes
            // InvoiceStates or any other list argument also changes this filter.
            InvoiceStates = invoiceStates;
            SyncState = syncState;
            ToReimburse = toReimburse;
            IsBillable = isBillable;
            IsExportedToIntegration = isExportedToIntegration;
            SubStatus = subStatus;
            ValueInCurrency = valueInCurrency;
            InvoiceValueOperator = invoiceValueOperator;
            User_Id = userId;
            Project_Id = projectId;
            CustomField_Id = customFieldId;
            CustomFieldValue_Id = customFieldValueId;
            DateFilterType = dateFilterType;
            MerchantCountries = merchantCountries;
            Currencies = currencies;
            Language = language;
            FileType = fileType;
            ExportableElementUseTypesToGet = exportableElementUseTypesToGet;
            Supplier_Id = supplierId;
            InvoiceIds = invoiceIds;
            MerchantName = merchantName;
            MerchantInvoiceId = merchantInvoiceId;
            VatCode = vatCode;
            InvoiceValueHTOperator = invoiceValueHTOperator;
            ValueHTInInvoiceCurrency = valueHTInInvoiceCurrency;
            InvoiceVatRateOperator = invoiceVatRateOperator;
            VatRate = vatRate;
            InvoiceVatValueOperator = invoiceVatValueOperator;
            VatValue = vatValue;
            SimpleTagsIds = simpleTagsIds;
            MissionsIds = missionsIds;
            UsersIds = usersIds;
            MissionOrder_Id = missionOrderId;
            InvoiceSources = invoiceSources;
            OwnerMail = ownerMail;
            OwnerPayId = ownerPayId;
            OwnerPayId2 = ownerPayId2;
            OwnerPayId3 = ownerPayId3;
            OwnerPayId4 = ownerPayId4;
            OwnerPayId5 = ownerPayId5;
            OwnerPayId6 = ownerPayId6;
            CompanyConfigurationSettingsStr = companyConfigurationSettingsStr;
            CreationStartDate = creationStartDate;
            CreationEndDate = creationEndDate;
            BringRestitution = bringRestitution;
            BringActiveMissionsForAdmin = bringActiveMissionsForAdmin;
            BringUntaggedInvoices = bringUntaggedInvoices;
            AdvanceDetailsId = advanceDetailsId;
            IsForExportSepaAdvance = isForExportSepaAdvance;
        }

        /// <summary>
        /// IsRequired = false on each member lets a message leave it out. The data contract
        /// serializer does not run constructors, so an absent member keeps its type default rather
        /// than the constructor default.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Mission_IdShort { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? Mission_Id { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? Category_Id { get; set; }

        [DataMember(IsRequired = false)]
        public string InvoiceNameSubString { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? Supplier_Id { get; set; }
        [DataMember(IsRequired = false)]
        public MissionState? MissionState { get; set; }

        [DataMember(IsRequired = false)]
        public List<InvoiceState> InvoiceStates { get; set; }

        [DataMember(IsRequired = false)]
        public SyncState? SyncState { get; set; }

        [DataMember(IsRequired = false)]
        public bool? ToReimburse { get; set; }

        [DataMember(IsRequired = false)]
        public bool? IsBillable { get; set; }

        [DataMember(IsRequired = false)]
        public bool? IsExportedToIntegration { get; set; }

        [DataMember(IsRequired = false)]
        public SubStatusEnum? SubStatus { get; set; }

        [DataMember(IsRequired = false)]
        public decimal? ValueInCurrency { get; set; }

        [DataMember(IsRequired = false)]
        public ValueOperators? InvoiceValueOperator { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? User_Id { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? Project_Id { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? CustomField_Id { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? CustomFieldValue_Id { get; set; }

        /// <summary>
        /// The getter is private, so code outside this class can read the filter type only through
        /// GetDateFilterType, which fills in the default.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateFilterType? DateFilterType { private get; set; }

        [DataMember(IsRequired = false)]
        public List<string> MerchantCountries { get; set; }

        [DataMember(IsRequired = false)]
        public List<string> Currencies { get; set; }

        [DataMember(IsRequired = false)]
        public string Language { get; set; }

        [DataMember(IsRequired = false)]
        public string FileType { get; set; }

        [DataMember(IsRequired = false)]
        public List<ExportableElementType> ExportableElementUseTypesToGet { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> InvoiceIds { get; set; }

        [DataMember(IsRequired = false)]
        public string MerchantName { get; set; }

        [DataMember(IsRequired = false)]
        public string MerchantInvoiceId { get; set; }

        [DataMember(IsRequired = false)]
        public string VatCode { get; set; }

        [DataMember(IsRequired = false)]
        public ValueOperators? InvoiceValueHTOperator { get; set; }

        [DataMember(IsRequired = false)]
        public decimal? ValueHTInInvoiceCurrency { get; set; }

        [DataMember(IsRequired = false)]
        public ValueOperators? InvoiceVatRateOperator { get; set; }

        [DataMember(IsRequired = false)]
        public decimal? VatRate { get; set; }

        [DataMember(IsRequired = false)]
        public ValueOperators? InvoiceVatValueOperator { get; set; }

        [DataMember(IsRequired = false)]
        public decimal? VatValue { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> SimpleTagsIds { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> MissionsIds { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> UsersIds { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? MissionOrder_Id { get; set; }

        public DateFilterType GetDateFilterType()
        {
            // With no filter type set, a filter that has only StartDate or EndDate applies them to
            // the invoice date.
            return DateFilterType ?? Bratera.Service.Common.DateFilterType.InvoiceDate;
        }
        
        [DataMember(IsRequired = false)]
        public List<InvoiceSource> InvoiceSources { get; set; }

        [DataMember(IsRequired = false)]
        public string OwnerMail { get; set; }

        [DataMember(IsRequired = false)]
        public string OwnerPayId { get; set; }

        [DataMember(IsRequired = false)]
        public string OwnerPayId2 { get; set; }

        [DataMember(IsRequired = false)]
        public string OwnerPayId3 { get; set; }

        [DataMember(IsRequired = false)]
        public string OwnerPayId4 { get; set; }

        [DataMember(IsRequired = false)]
        public string OwnerPayId5 { get; set; }

        [DataMember(IsRequired = false)]
        public string OwnerPayId6 { get; set; }

        [DataMember(IsRequired = false)]
        public string CompanyConfigurationSettingsStr { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime? CreationStartDate { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime? CreationEndDate { get; set; }

        [DataMember(IsRequired = false)]
        public bool? BringRestitution { get; set; }

        /// <summary>
        /// This flag is non-nullable, unlike most flags here, so "not given" and false are the same
        /// value.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool BringActiveMissionsForAdmin { get; set; }

        [DataMember(IsRequired = false)]
        public bool BringUntaggedInvoices { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? AdvanceDetailsId { get; set; }

        /// <summary>
        /// The constructor defaults this to false, but a deserialized message that omits it leaves
        /// it null, so readers must treat null and false alike or check both.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? IsForExportSepaAdvance { get; set; }


        /// <summary>
        /// A manager caller always needs the users join, whatever the filters say. A null
        /// userFunction never equals Manager and falls through to the filter checks. As written
        /// here, every case that makes NeedsLoginJoin true also makes this method true, so a login
        /// join comes with a users join unless an override changes that.
        /// </summary>
        public virtual bool NeedsUsersJoin(UserFunction? userFunction)
        {
            if(userFunction == UserFunction.Manager)
            {
                return true;
            }
            else if (!string.IsNullOrWhiteSpace(OwnerMail)
                || !string.IsNullOrWhiteSpace(OwnerPayId)
                || !string.IsNullOrWhiteSpace(OwnerPayId2)
                || !string.IsNullOrWhiteSpace(OwnerPayId3)
                || !string.IsNullOrWhiteSpace(OwnerPayId4)
                || !string.IsNullOrWhiteSpace(OwnerPayId5)
                || !string.IsNullOrWhiteSpace(OwnerPayId6))
            {
                return true;
            }
            else if (!string.IsNullOrEmpty(LuceneQuery) && (LuceneQuery.Contains("UsersTable") || LuceneQuery.Contains("LoginsTable")))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Only the owner mail and a LoginsTable reference in LuceneQuery need the logins table.
        /// The pay ids make only NeedsUsersJoin true.
        /// </summary>
        public virtual bool NeedsLoginJoin()
        {
            if (!string.IsNullOrWhiteSpace(OwnerMail))
            {
                return true;
            }
            else if (!string.IsNullOrEmpty(LuceneQuery) && LuceneQuery.Contains("LoginsTable"))
            {
                return true;
            }
            return false;
        }

        public bool NeedsCategoryJoin()
        {
            // Guid.Empty counts as no category. A set category still adds no join when the
            // requested element types do not use categories.
            return Category_Id != null && Category_Id != Guid.Empty && DoesElementUseCategories();
        }

        public bool DoesElementUseCategories()
        {
            // Returns true when the list is null or empty (as IsNullOrEmpty reports) or contains
            // Invoice or Purchase; otherwise it returns true only if the list contains
            // Subscription. Traces: with null, the first clause is true and Contains never runs on
            // the null list. With [Subscription], all three inner tests hold, the first clause is
            // false, and the Subscription check gives true. With [Purchase, Subscription], the
            // first clause already gives true.
            return !(!ExportableElementUseTypesToGet.IsNullOrEmpty() &&
                    !ExportableElementUseTypesToGet.Contains(ExportableElementType.Invoice) &&
                    !ExportableElementUseTypesToGet.Contains(ExportableElementType.Purchase))
                    || ExportableElementUseTypesToGet.Contains(ExportableElementType.Subscription);
        }

        public Dictionary<string, string> GetCompanyConfigurationSettings()
        {
            // Returns null when no settings string is stored. Otherwise it deserializes a new
            // dictionary on each call, so edits to the result are not kept until they are passed
            // to SetCompanyConfigurationSettings.
            if (!string.IsNullOrEmpty(CompanyConfigurationSettingsStr))
            {
                return CompanyConfigurationSettingsStr.FromSerializedString<Dictionary<string, string>>();
            }
            return null;
        }

        public void SetCompanyConfigurationSettings(Dictionary<string, string> companyConfigurationSettings)
        {
            // Only the serialized form is kept, so the dictionary passed in can change later
            // without affecting this filter.
            CompanyConfigurationSettingsStr = companyConfigurationSettings.ToSerializedString();
        }
    }
}
