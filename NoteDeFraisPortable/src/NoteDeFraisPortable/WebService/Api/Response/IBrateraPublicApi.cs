/*
 * Defines the response objects the public web API sends back: advances, generic result wrappers,
 * broken rules, categories, contact companies and company details. Each type marks its wire
 * members with DataMember, and some members are renamed on the wire or left out when they hold
 * their default value. Most types are filled through property setters. CategoryResponse and
 * ContactCompanyResponse can also be built by copying model objects, and one category constructor
 * resolves a VAT claim rate from an invoice date. Date members use IsoDateTimeConverterFixedFormat
 * so they are written in the fixed ISO 8601 form their descriptions show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
using Category = Bratera.Service.Common.Category;
using Bratera.Service;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Advance as returned to API clients. With DataContract on the class, only members marked
    /// DataMember are serialized. Members with EmitDefaultValue set to false are left out of the
    /// output while they hold their default, so a null string or an empty Guid in those members
    /// never appears.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AdvanceResponse : IWithTagResponses
    {
        /// <summary>
        /// Marks the constructor Newtonsoft.Json uses when reading this type; each property is then
        /// assigned from the JSON through its setter.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public AdvanceResponse(){}

        [DataMember]
        [Description("Unique advance identifier.")]
        public Guid Id { get; set; }

        [DataMember]
        [Description("Name of the advance.")]
        public string Name { get; set; }

        /// <summary>
        /// JsonProperty keeps the date in the JSON output, and the converter writes it in the fixed
        /// ISO 8601 form from the description, for example 2018-06-04T08:30:15.023Z.
        /// </summary>
        [DataMember]
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Creation date of the advance. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime DateCreation { get; set; }

        [DataMember]
        [Description("State of the advance : Active, rejected, validated...")]
        public MissionState State { get; set; }

        /// <summary>
        /// Guid is not nullable here, so the owner id is omitted only when it equals Guid.Empty;
        /// every other value is written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [Description("Unique identifier of advance's owner.")]
        public Guid User_Id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        [Description("Last name of advance's owner.")]
        public string UserLastName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        [Description("First name of advance's owner.")]
        public string UserFirstName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        [Description("Mail of advance's owner.")]
        public string UserMail { get; set; }

        /// <summary>
        /// A null id is left out of the output rather than written as null; the accountant and
        /// reviewer ids below behave the same way.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [Description("Unique manager identifier of the advance's user.")]
        public Guid? Manager_Id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        [Description("Unique accountant identifier of the advance's user.")]
        public Guid? Accountant_Id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        [Description("Unique reviwer identifier of the advance's user")]
        public Guid? Reviewer_Id { get; set; }

        [DataMember]
        [Description("Value of the advance.")]
        public decimal Value { get; set; }

        /// <summary>
        /// Serialized under the name Currency rather than AdvanceCurrency, so that is the field
        /// name clients see.
        /// </summary>
        [DataMember(Name = "Currency")]
        [Description("Currency of the advance.")]
        public string AdvanceCurrency { get; set; }

        /// <summary>
        /// Kept apart from Value: Value is expressed in AdvanceCurrency and this one in the user's
        /// local currency, and nothing in this type computes one from the other.
        /// </summary>
        [DataMember]
        [Description("Value in user local currency of the advance.")]
        public decimal ValueInLocalCurrency { get; set; }

        /// <summary>
        /// The wire name is Date even though the property is EndDate.
        /// </summary>
        [DataMember(Name = "Date")]
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Date of the advance. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime EndDate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        [Description("User currency of the advance.")]
        public string UserCurrency { get; set; }

        [DataMember(EmitDefaultValue = false)]
        [Description("User local currency of the advance.")]
        public string UserLocalCurrency { get; set; }

        [DataMember]
        [Description("Auto-generated identifier of the advance.")]
        public string IdShort { get; set; }

        /// <summary>
        /// Unlike the manager, accountant and reviewer ids, this nullable id has no
        /// EmitDefaultValue setting, so a null current validator is still written to the output.
        /// </summary>
        [DataMember]
        [Description("Unique current validator identifier of the advance.")]
        public Guid? CurrentValidator_Id { get; set; }

        [DataMember]
        [Description("Advance attached files count.")]
        public int AttachedFilesCount { get; set; }

        /// <summary>
        /// A null list is omitted from the output, while an empty list is still written as an empty
        /// collection.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [Description("List of advance's tags.")]
        public List<TagResponse> TagResponses { get; set; }

        /// <summary>
        /// Serialized as Description and left out when null.
        /// </summary>
        [DataMember(Name = "Description", EmitDefaultValue = false)]
        [Description("Description of the advance.")]
        public string AdvanceDescription { get; set; }
    }

    /// <summary>
    /// Outcome of an API call as a result code plus an optional server message, with no payload;
    /// BaseResult&lt;T&gt; below adds the payload.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BaseResult : IResultResponse, IWithResultCode
    {
        [Newtonsoft.Json.JsonConstructor]
        public BaseResult() { }

        /// <summary>
        /// Builds a result from a code and a message in one step. The parameterless constructor
        /// above is the one marked for Newtonsoft.Json to use when reading.
        /// </summary>
        public BaseResult(ResultCodeEnum resultCode, string message)
        {
            ResultCode = resultCode;
            Message = message;
        }

        [DataMember]
        [Description("Internal Bratera response code: ")]
        public ResultCodeEnum ResultCode { get; set; }

        [DataMember]
        [Description("Extra details sent by the server.")]
        public string Message { get; set; }
    }

    /// <summary>
    /// Result that also carries one item of type T. The class constraint is what lets the
    /// constructor default resultItem to null. This type declares no parameterless constructor of
    /// its own, so every instance built in code goes through the constructor below.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BaseResult<T> : BaseResult where T : class
    {
        [DataMember]
        [Description("Item sent by the server.")]
        public T ResultItem { get; set; }

        /// <summary>
        /// Only code is required; message and item default to null. For example, new
        /// BaseResult&lt;CategoryResponse&gt;(code) leaves Message and ResultItem null, while
        /// passing a category as the third argument sets ResultItem to it.
        /// </summary>
        public BaseResult(ResultCodeEnum code, string message = null, T resultItem = null)
            : base(code, message)
        {
            ResultItem = resultItem;
        }
    }

    /// <summary>
    /// Describes one broken rule. No member turns off EmitDefaultValue, so every member is always
    /// written, including nullable ones that hold null.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BrokenRuleResponse : Interfaces.IBrokenRulePublicAPI
    {
        [DataMember]
        [Description("Unique identifier of the broken rule.")]
        public Guid Id { get; set; }

        [DataMember]
        [Description("Name of the broken rule.")]
        public string Name { get; set; }

        [DataMember]
        [Description("Description of the broken rule.")]
        public string Description { get; set; }

        [DataMember]
        [Description("Description for credit of the broken rule.")]
        public string DescriptionForCredit { get; set; }

        /// <summary>
        /// Nullable, so a rule may have no budget value; the null is still written because
        /// EmitDefaultValue is not turned off.
        /// </summary>
        [DataMember]
        [Description("Budget of the broken rule.")]
        public decimal? Budget { get; set; }

        [DataMember]
        [Description("Type of the broken rule : ")]
        public RuleType RuleType { get; set; }

        [DataMember]
        [Description("Currency of the broken rule.")]
        public string Currency { get; set; }

        [DataMember]
        [Description("Specifies if exceptions are allowed in broken rule.")]
        public bool? AllowExceptions { get; set; }

        [DataMember]
        [Description("Type of the rule element : ")]
        public RuleElementType? RuleElementType { get; set; }

        [DataMember]
        [Description("Type of the interval of the broken rule : ")]
        public IntervalTypeEnum? IntervalType { get; set; }

        [DataMember]
        [Description("Language of the broken rule.")]
        public string Language { get; set; }

        /// <summary>
        /// A single pair rather than a list: the first item is a currency string and the second an
        /// optional budget. Newtonsoft.Json writes them as Item1 and Item2.
        /// </summary>
        [DataMember]
        [Description("Tuple of rule currencies with budget.")]
        public Tuple<string, decimal?> RuleCurrenciesWithBudget { get; set; }

        /// <summary>
        /// Non-nullable, so false is written whenever the flag has not been set.
        /// </summary>
        [DataMember]
        [Description("Specifies if the broken rule is for all company or not.")]
        public bool ForAllCompany { get; set; }

    }

    /// <summary>
    /// Expense category as returned to clients. It can be built three ways: from individual values,
    /// from a Category together with an invoice date, or from an ExtendedCategory. None of the
    /// constructors sets IsReadOnly, CategoryTags or VatAccounts, so these stay false and null
    /// unless they are assigned through their setters.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CategoryResponse : ICategoryPublicAPI
    {
        /// <summary>
        /// Used by Newtonsoft.Json when reading; the members are then set one by one through their
        /// setters.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public CategoryResponse() { }

        /// <summary>
        /// Copies each argument straight to its property with no checks or conversion, so null
        /// strings and null nullable values pass through as given. The flat VAT rate and the
        /// per-year string are separate inputs and are not reconciled here.
        /// </summary>
        public CategoryResponse(Guid id, string name, string entityName, string parent, string description, string primitiveCategories, Guid? parentCategory_Id, bool? isActive, bool? isActiveAsDefault, string costAccount, string vatAccount, string extraData, DateTime? creationDate, decimal? vatClaimRate, string vatClaimRateStr, CategoryUseType? categoryUseType, string externalId)
        {
            Id = id;
            Description = description;
            Name = name;
            Parent = parent;
            PrimitiveCategories = primitiveCategories;
            IsActive = isActive;
            CostAccount = costAccount;
            VatAccount = vatAccount;
            VatClaimRate = vatClaimRate;
            VatClaimRatesStr = vatClaimRateStr;
            CreationDate = creationDate;
            CategoryUseType = categoryUseType;
            ExtraData = extraData;
            ParentCategory_Id = parentCategory_Id;
            IsActiveAsDefault = isActiveAsDefault;
            EntityName = entityName;
            ExternalId = externalId;
        }

        /// <summary>
        /// Copies the category and resolves the VAT claim rate for the given invoice date.
        /// CategoryUseType is not copied as a field but derived by calling GetCategoryUseType on
        /// the category.
        /// </summary>
        public CategoryResponse(Category category, DateTime? invoiceDate)
        {
            Id = category.Id;
            Description = category.Description;
            Name = category.Name;
            Parent = category.Parent;
            PrimitiveCategories = category.PrimitiveCategories;
            IsActive = category.IsActive;
            CostAccount = category.CostAccount;
            VatAccount = category.VatAccount;
            CreationDate = category.CreationDate;
            CategoryUseType = category.GetCategoryUseType();
            ExtraData = category.ExtraData;
            ParentCategory_Id = category.ParentCategory_Id;
            IsActiveAsDefault = category.IsActiveAsDefault;
            EntityName = category.EntityName;
            ExternalId = category.ExternalId;
            // The per-year string is used only when it is neither null nor empty. In that case
            // CategoriesHelper gets the invoice date, the string and the category's flat rate and
            // returns the rate, and the string is passed on as well. Otherwise the flat rate is
            // copied as is and VatClaimRatesStr stays null, so a source string of "" also reaches
            // clients as null.
            if (!string.IsNullOrEmpty(category.VatClaimRatesStr))
            {
                VatClaimRate = CategoriesHelper.GetVatClaimRateFromInvoiceDate(invoiceDate, category.VatClaimRatesStr, category.VatClaimRate);
                VatClaimRatesStr = category.VatClaimRatesStr;
            }
            else
            {
                VatClaimRate = category.VatClaimRate;
            }
        }

        /// <summary>
        /// Copies an ExtendedCategory without looking at any date. Both the flat VAT rate and the
        /// per-year string are copied unchanged, unlike the constructor above, which resolves the
        /// rate for an invoice date.
        /// </summary>
        public CategoryResponse(ExtendedCategory category)
        {
            Id = category.Id;
            Description = category.Description;
            Name = category.Name;
            Parent = category.Parent;
            PrimitiveCategories = category.PrimitiveCategories;
            IsActive = category.IsActive;
            CostAccount = category.CostAccount;
            VatAccount = category.VatAccount;
            CreationDate = category.CreationDate;
            CategoryUseType = category.GetCategoryUseType();
            ExtraData = category.ExtraData;
            ParentCategory_Id = category.ParentCategory_Id;
            IsActiveAsDefault = category.IsActiveAsDefault;
            EntityName = category.EntityName;
            ExternalId = category.ExternalId;
            VatClaimRatesStr = category.VatClaimRatesStr;
            VatClaimRate = category.VatClaimRate;
        }

        [DataMember]
        [Description("Unique identifier of the category.")]
        public Guid Id { get; set; }

        [DataMember]
        [Description("Name of the category.")]
        public string Name { get; set; }

        [DataMember]
        [Description("Entity Name of the category.")]
        public string EntityName { get; set; }

        [DataMember]
        [Description("Parent of the category (category can be linked to another category).")]
        public string Parent { get; set; }

        [DataMember]
        [Description("Description of the category.")]
        public string Description { get; set; }

        /// <summary>
        /// Held as a single string; the constructors copy it unchanged without parsing it.
        /// </summary>
        [DataMember]
        [Description("Sub categories.")]
        public string PrimitiveCategories { get; set; }

        [DataMember]
        [Description("Unique parent identifier of the category (category can be linked to another category).")]
        public Guid? ParentCategory_Id { get; set; }

        [DataMember]
        [Description("Specifies if the category is active or not.")]
        public bool? IsActive { get; set; }

        [DataMember]
        [Description("Default category when user add new expense.")]
        public bool? IsActiveAsDefault { get; set; }

        [DataMember]
        [Description("Cost account of the category.")]
        public string CostAccount { get; set; }

        [DataMember]
        [Description("VAT account of the category.")]
        public string VatAccount { get; set; }

        [DataMember]
        [Description("Additional informations about the category.")]
        public string ExtraData { get; set; }

        [DataMember]
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Creation date of the category. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? CreationDate { get; set; }

        [DataMember]
        [Description("VAT claim rate of the category.")]
        public decimal? VatClaimRate { get; set; }

        /// <summary>
        /// Serialized as VatClaimRates. In this type, only the constructor taking a Category reads
        /// it, passing it to CategoriesHelper to choose a rate.
        /// </summary>
        [DataMember(Name = "VatClaimRates")]
        [Description("VAT claim rate of the category by year. the format of this string is as follow :  {\"2018\":vatclaimrate1,\"2019\":vatclaimrate1,\"2020\":vatclaimrate1} , with this format we can specify the VAT claim rate of the last 3 years, VatClaimRate is a value between 0 and 100")]
        public string VatClaimRatesStr { get; set; }

        /// <summary>
        /// Nullable, so it may be absent. Both model constructors set it from GetCategoryUseType
        /// instead of copying a stored value.
        /// </summary>
        [DataMember]
        [Description("Enum flag attribute which is the type of the category : ")]
        public CategoryUseType? CategoryUseType { get; set; }

        [DataMember]
        [Description("External identifier of the category.")]
        public string ExternalId { get; set; }

        /// <summary>
        /// No constructor sets it, so it is false unless it is assigned.
        /// </summary>
        [DataMember]
        [Description("Specifies if the category is just read only.")]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// This list and VatAccounts below are null unless assigned, and because EmitDefaultValue
        /// is not turned off, they are then written as null.
        /// </summary>
        [DataMember]
        [Description("List of tags of the category.")]
        public List<TagResponse> CategoryTags { get; set; }

        [DataMember]
        [Description("List of VAT accounts by rate.")]
        public List<VatAccountResponse> VatAccounts { get; set; }
    }

    /// <summary>
    /// Contact company as returned to clients. Unlike the other types here, the class carries no
    /// DataContract attribute.
    /// </summary>
    public class ContactCompanyResponse : IContactCompanyPublicAPI
    {
        public ContactCompanyResponse() { }
        /// <summary>
        /// A null contactCompany is accepted and produces an object whose members all keep their
        /// defaults: null strings, a null User_Id and a CreationDate of DateTime.MinValue.
        /// </summary>
        public ContactCompanyResponse(ContactCompany contactCompany)
        {
            if (contactCompany != null)
            {
                Name = contactCompany.Name;
                Mail = contactCompany.Mail;
                WebSite = contactCompany.WebSite;
                PhoneNumbersStr = contactCompany.PhoneNumbersStr;
                Address = contactCompany.Address;
                ZipCode = contactCompany.ZipCode;
                City = contactCompany.City;
                CountryCode = contactCompany.CountryCode;
                CreationDate = contactCompany.CreationDate;
                User_Id = contactCompany.User_Id;
            }
        }

        [DataMember]
        [Description("Name of the contact company.")]
        public string Name { get; set; }

        [DataMember]
        [Description("Mail of the contact company.")]
        public string Mail { get; set; }

        [DataMember]
        [Description("WebSite of the contact company.")]
        public string WebSite { get; set; }

        [DataMember(Name = "PhoneNumber")]
        [Description("Phone number of the contact company.")]
        public string PhoneNumbersStr { get; set; }

        [DataMember]
        [Description("Address of the contact company.")]
        public string Address { get; set; }

        [DataMember]
        [Description("Zip code of the contact company.")]
        public string ZipCode { get; set; }

        [DataMember]
        [Description("City of the contact company.")]
        public string City { get; set; }

        [DataMember]
        [Description("ISO Country code of the contact company.")]
        public string CountryCode { get; set; }

        /// <summary>
        /// Non-nullable, so it is always written, even when the constructor received null and the
        /// value is still DateTime.MinValue.
        /// </summary>
        [DataMember]
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Creation date of the contact company. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime CreationDate { get; set; }

        [DataMember]
        [Description("Unique identifier of the user who added the contact company.")]
        public Guid? User_Id { get; set; }
    }

    /// <summary>
    /// Company details as a plain property bag. No constructor is declared, so instances come from
    /// the implicit parameterless constructor and are filled through setters. CompanyResponse and
    /// CompanyWithOfferResponse both nest it as their Company member.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CompanyDetails : Interfaces.ICompanyPublicApi
    {
        [DataMember]
        [Description("Unique identifier of the company.")]
        public Guid Id { get; set; }

        [DataMember]
        [Description("Name of the company.")]
        public string Name { get; set; }

        [DataMember]
        [Description("Description of the company.")]
        public string Description { get; set; }

        [DataMember]
        [Description("Enum attribute which is the type of the company :")]
        public CompanyType CompanyType { get; set; }

        [DataMember]
        [Description("Address of the company.")]
        public string Address { get; set; }

        [DataMember]
        [Description("Mail of the company.")]
        public string Mail { get; set; }

        [DataMember]
        [Description("Phone number of the company.")]
        public string PhoneNumber { get; set; }

        [DataMember]
        [Description("Fax number of the company.")]
        public string FaxNumber { get; set; }

        /// <summary>
        /// The creation date is always present. The accounting year closure and the last auto
        /// export and import dates below are nullable and use the same converter.
        /// </summary>
        [DataMember]
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Creation date of the company. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime DateCreation { get; set; }

        [DataMember]
        [Description("Country code of the company.")]
        public string CountryCode { get; set; }

        [DataMember]
        [Description("City of the company.")]
        public string City { get; set; }

        [DataMember]
        [Description("Zip code of the company.")]
        public string ZipCode { get; set; }

        [DataMember]
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Accounting year closure of the company. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? AccountingYearClosure { get; set; }

        [DataMember]
        [Description("Currency of the company.")]
        public string Currency { get; set; }

        [DataMember]
        [Description("VAT code of the company.")]
        public string VatCode { get; set; }

        [DataMember]
        [Description("Rcs code of the company")]
        public string RcsCode { get; set; }

        [DataMember]
        [Description("Client code of the company.")]
        public string ClientCode { get; set; }

        [DataMember]
        [Description("Unique identifier of the user who create the company.")]
        public Guid? CreatedBy { get; set; }

        [DataMember]
        [Description("Signup source of the company:")]
        public SignupSource? SignupSource { get; set; }

        [DataMember]
        [Description("Number of prepaid users.")]
        public int? PrepaidUsers { get; set; }

        [DataMember]
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Last auto export date of the company. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? LastAutoExportDate { get; set; }

        [DataMember]
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Last auto import date of the company. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? LastAutoImportDate { get; set; }

        /// <summary>
        /// Kept as one string, and this string and VatCodesStr below are not parsed anywhere in
        /// this type.
        /// </summary>
        [DataMember]
        [Description("Account settings of the company.")]
        public string AccountsSettingsStr { get; set; }

        [DataMember]
        [Description("VAT codes of the company.")]
        public string VatCodesStr { get; set; }

        [DataMember]
        [Description("Size of the company.")]
        public int? CompanySize { get; set; }

        [DataMember]
        [Description("Siren code of the company.")]
        public string Siren { get; set; }

        [DataMember]
        [Description("Specifies if the company is taken in charge by partner or not.")]
        public bool? IsTakenInChargeByPartner { get; set; }

        [DataMember]
        [Description("Identifier of the societeInfo.")]
        public string SocieteInfoId { get; set; }

        [DataMember]
        [Description("Industry of the company.")]
        public string CompanyIndustry { get; set; }
    }

    /// <summary>
    /// Bundles a company's details with its tags, current offer, active user count, accounting
    /// model and the name of whoever activated the offer. Its only constructor takes all six
    /// values, so no parameterless constructor exists for creating one.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CompanyResponse
    {
        /// <summary>
        /// Stores each argument as given. Lists and objects are kept by reference, so later changes
        /// to the caller's tag list also show up in this response.
        /// </summary>
        public CompanyResponse(CompanyDetails company, List<TagResponse> tags, OfferResponse currentOffer, int? activeUsers, AccountingModelResponse accountingModel, string offerActivatedBy)
        {
            Company = company;
            Tags = tags;
            CurrentOffer = currentOffer;
            ActiveUsers = activeUsers;
            AccountingModel = accountingModel;
            OfferActivatedBy = offerActivatedBy;
        }

        [DataMember]
        [Description("Details of the company.")]
        public CompanyDetails Company { get; set; }

        [DataMember]
        [Description("List of assigned tags to the company.")]
        public List<TagResponse> Tags { get; set; }

        [DataMember]
        [Description("Current offer of the company.")]
        public OfferResponse CurrentOffer { get; set; }

        [DataMember]
        [Description("Active users of the company.")]
        public int? ActiveUsers { get; set; }

        [DataMember]
        [Description("Accounting model of the company.")]
        public AccountingModelResponse AccountingModel { get; set; }

        [DataMember]
        [Description("Who activated the offer of the company.")]
        public string OfferActivatedBy { get; set; }
    }
    /// <summary>
    /// A smaller bundle that holds only the company, its current offer and, optionally, its tags.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CompanyWithOfferResponse
    {
        /// <summary>
        /// tagResponses is optional and fills CompanyTags. Leaving it out sets CompanyTags to null,
        /// which is written as null because EmitDefaultValue is not turned off.
        /// </summary>
        public CompanyWithOfferResponse(CompanyDetails company, OfferResponse currentOffer, List<TagResponse> tagResponses = null)
        {
            Company = company;
            CurrentOffer = currentOffer;
            CompanyTags = tagResponses;
        }

        [DataMember]
        [Description("Details of the company.")]
        public CompanyDetails Company { get; set; }

        [DataMember]
        [Description("Current offer of the company.")]
        public OfferResponse CurrentOffer { get; set; }

        [DataMember]
        [Description("List of tags of the company.")]
        public List<TagResponse> CompanyTags { get; set; }
    }
}
