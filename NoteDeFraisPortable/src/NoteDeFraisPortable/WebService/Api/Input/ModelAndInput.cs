/*
 * Defines the request and response shapes the web API exchanges for users, validators, VAT
 * breakdowns, OCR corrections and custom fields. Every type is a data contract, so only members
 * marked DataMember are part of the serialized form, and each Description text documents its
 * member. The invite and update types handle the role the same way: UserRole has no field of its
 * own, because its setter serializes the role into AccessControlConfigurationsStr and its getter
 * rebuilds it through GetAccessControlConfigurations. UserUpdateInput can be seeded from an
 * existing UserResult, whose validators become ValidatorInput items. VatInput also carries static
 * checks on VAT rate and value arrays.
 */
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Net.Http;
using NoteDeFraisPortable.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Common.Taxes;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Request body for inviting one user. The members marked IsRequired = true (last name, first
    /// name, mail, language, user type and role) must be present in a payload read through the data
    /// contract, while every other member may be left out and keeps its default.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserInviteInput : IInviteUserInput, IWithPayIds, IWithROPayIds, IWithAccessControlConfigurations
    {
        /// <summary>
        /// The parameterless constructor lets a serializer such as Json.NET create an empty
        /// instance and then fill it member by member through the setters.
        /// </summary>
        public UserInviteInput()
        {
        }

        /// <summary>
        /// Copies each argument onto its matching member. The trailing optional arguments default
        /// to null, so positional callers can stop after isTest. UserRole has no parameter here, so
        /// the role must be set separately after construction.
        /// </summary>
        public UserInviteInput(string lastName, string firstName, string mail, string mailAlias, string payId, string payId2, string payId3, string payId4, string payId5, string payId6, string language, string localCurrency, string localCountry,
                                   string vendor, string managerMail, string reviewerMail, Guid? managerId, Guid? reviewerId, UserType userType, bool isTest, Guid? defaultProjectId = null, Guid? ikRatesId = null, List<ValidatorInput> additionalValidators = null, string configurationSettingsReference = null,
                                   List<string> tagsToAssign = null, bool? shouldValidateUser = null, string ikRatesReference = null, Dictionary<Guid, string> defaultCustomFieldsValues = null, string extraData = null)
        {
            this.LastName = lastName;
            this.FirstName = firstName;
            this.Mail = mail;
            this.MailAlias = mailAlias;
            this.PayId = payId;
            this.PayId2 = payId2;
            this.PayId3 = payId3;
            this.PayId4 = payId4;
            this.PayId5 = payId5;
            this.PayId6 = payId6;
            this.Language = language;
            this.LocalCurrency = localCurrency;
            this.LocalCountry = localCountry;
            this.Vendor = vendor;
            this.ManagerMail = managerMail;
            this.ReviewerMail = reviewerMail;
            // Validators can be given by mail, by id or by both, and both pairs are stored exactly
            // as passed without being reconciled against each other.
            this.ManagerId = managerId;
            this.ReviewerId = reviewerId;
            this.UserType = userType;
            this.DefaultProjectId = defaultProjectId;
            this.IKRatesId = ikRatesId;
            this.AdditionalValidators = additionalValidators;
            this.ConfigurationSettingsReference = configurationSettingsReference;
            this.TagsToAssign = tagsToAssign;
            // When this argument is omitted the member stays null rather than false, so a caller
            // can tell "not specified" apart from an explicit false.
            this.ShouldValidateUser = shouldValidateUser;
            this.IKRatesReference = ikRatesReference;
            this.DefaultCustomFieldsValues = defaultCustomFieldsValues;
            this.ExtraData = extraData;
        }

        [DataMember(IsRequired = true)]
        [Description("Last name of the user.")]
        public string LastName { get; set; }

        [DataMember(IsRequired = true)]
        [Description("First name of the user.")]
        public string FirstName { get; set; }

        [DataMember(IsRequired = true)]
        [Description("Mail of the user.")]
        public string Mail { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Mail alias of the user and it should be different from user mail.")]
        public string MailAlias { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Serial of the user.")]
        public string PayId { get; set; }

        [DataMember(IsRequired = false)]
        [Description("First analytical axis.")]
        public string PayId2 { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Second analytical axis.")]
        public string PayId3 { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Third analytical axis.")]
        public string PayId4 { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Forth analytical axis.")]
        public string PayId5 { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Fifth analytical axis.")]
        public string PayId6 { get; set; }

        [DataMember(IsRequired = true)]
        [Description("Language of the user: EN, FR, DE, ES, IT, NL, PL and PT.")]
        public string Language { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Local currency of the user: EUR, TND, USD...")]
        public string LocalCurrency { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Local country code of the user: FR, ES, DE, GB...")]
        public string LocalCountry { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Mail of the second validator of the user.")]
        public string ManagerMail { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Unique identifier of the second validator of the user.")]
        public Guid? ManagerId { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Mail of the first validator of the user.")]
        public string ReviewerMail { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Unique identifier of the first validator of the user.")]
        public Guid? ReviewerId { get; set; }

        [DataMember(IsRequired = true)]
        [Description("Enum flag attribute which is the type of the user and it is necessary to combine the user type 'Employee' with the other types for example: Employee + Administrator or Employee + Accountant. The user typs are : ")]
        public UserType UserType { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Name of the vendor")]
        public string Vendor { get; set; }

        /// <summary>
        /// The role is not held in a field. Setting it converts the value with FromUserRole and
        /// stores the serialized result in AccessControlConfigurationsStr; reading it goes back
        /// through GetAccessControlConfigurations and ToUserRole. On deserialization the setter
        /// runs, so the role reaches the backing string that way.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Enum flag attribute which is the role of the user :")]
        public UserRoleEnum UserRole { get => this.GetAccessControlConfigurations().ToUserRole(); set { this.AccessControlConfigurationsStr = AccessControlConfigurationsHelpers.FromUserRole(value).ToSerializedString(); } }
        /// <summary>
        /// This member has no DataMember attribute, so it is not part of the data contract. It is
        /// filled only through the UserRole setter or by direct assignment in code.
        /// </summary>
        public String AccessControlConfigurationsStr { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Unique identifier of the user default project.")]
        public Guid? DefaultProjectId { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Unique identifier of the mileage compensation rates.")]
        public Guid? IKRatesId { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Reference of the mileage compensation rates.")]
        public string IKRatesReference { get; set; }

        [DataMember(IsRequired = false)]
        [Description("List of additional validators of the user.")]
        public List<ValidatorInput> AdditionalValidators { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Reference of user configuration settings.")]
        public string ConfigurationSettingsReference { get; set; }

        [DataMember(IsRequired = false)]
        [Description("List of tags'names that will be assigned to the user.")]
        public List<string> TagsToAssign { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Auto Validate user account and don't send an email notification to the user (is false by default).")]
        public bool? ShouldValidateUser { get; set; }

        /// <summary>
        /// The dictionary is keyed by custom field Guid, so at most one default value can be given
        /// per custom field in a single invite.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Default custom fields value to assign. It's a dictionary which consists of Custom fields Ids as keys and custom fields values external Ids as values.")]
        public Dictionary<Guid, string> DefaultCustomFieldsValues { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Additional information about the user.")]
        public string ExtraData { get; set; }
    }

    /// <summary>
    /// Request body for updating a user. Every member is optional so that a payload can carry only
    /// what changes, and the nullable members such as CanAddPurchase or HasVirtualPayment stay null
    /// when absent instead of turning into false.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserUpdateInput : IUpdateUserInput, IWithAccessControlConfigurations
    {
        /// <summary>
        /// The parameterless constructor is used for deserialization and by callers that set only
        /// the members they want to change.
        /// </summary>
        public UserUpdateInput()
        {
        }

        /// <summary>
        /// Builds an update request pre-filled from an existing user, so a caller can change a few
        /// members and send back everything else unchanged.
        /// </summary>
        public UserUpdateInput(UserResult user)
        {
            // MemberwiseUpdateUsing populates this instance from user first. The explicit
            // assignment that follows replaces whatever this step left in AdditionalValidators.
            this.MemberwiseUpdateUsing<UserResult, UserUpdateInput>(user);

            // Each user validator becomes a ValidatorInput, with its assigned rules reduced to
            // their external ids. A null UserValidators list gives a null AdditionalValidators, a
            // null AssignedRules list gives null rule ids, and a null rule gives a null entry: two
            // rules, one of them null, produce a two-item list whose second item is null.
            this.AdditionalValidators = user.UserValidators?.Select(v => new ValidatorInput(
                v.Mail,
                v.MinimumAmount,
                v.SkipConditions,
                v.AssignedRules?.Select(r => r?.ExternalId).ToList())).ToList();
        }

        #region User properties

        [DataMember(IsRequired = false)]
        [Description("Last name of the user.")]
        public string LastName { get; set; }

        [DataMember(IsRequired = false)]
        [Description("First name of the user.")]
        public string FirstName { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Mail of the user.")]
        public string Mail { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Mail alias of the user.")]
        public string MailAlias { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Serial of the user.")]
        public string PayId { get; set; }

        [DataMember(IsRequired = false)]
        [Description("First analytical axis.")]
        public string PayId2 { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Second analytical axis.")]
        public string PayId3 { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Third analytical axis.")]
        public string PayId4 { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Forth analytical axis.")]
        public string PayId5 { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Fifth analytical axis.")]
        public string PayId6 { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Language of the user: EN, FR, DE, ES, IT, NL, PL and PT.")]
        public string Language { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Local currency of the user: EUR, TND, USD...")]
        public string LocalCurrency { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Local country code of the user: FR, ES, DE, GB...")]
        public string LocalCountry { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Mail of the second validator of the user.")]
        public string ManagerMail { get; set; }

        /// <summary>
        /// The DataMember has no explicit name, so the wire name is Manager_Id here while the
        /// invite type uses ManagerId. Clients must use the spelling of the request type they send.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Unique identifier of the second validator of the user.")]
        public Guid? Manager_Id { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Mail of the first validator of the user.")]
        public string ReviewerMail { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Unique identifier of the first validator of the user.")]
        public Guid? Reviewer_Id { get; set; }

        /// <summary>
        /// Unlike most members of this type, UserType is not nullable, so an omitted value comes
        /// back as the enum's zero value rather than null.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Enum flag attribute which is the type of the user and it is necessary to combine the user type 'Employee' with the other types for exemple: Employee + Administrator or Employee + Accountant. The user typs are : ")]
        public UserType UserType { get; set; }

        [DataMember(IsRequired = false)]
        [Description("The name of the vendor.")]
        public string Vendor { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Enum flag attribute which is the role of the user : ")]
        public UserRoleEnum UserRole { get => this.GetAccessControlConfigurations().ToUserRole(); set { this.AccessControlConfigurationsStr = AccessControlConfigurationsHelpers.FromUserRole(value).ToSerializedString(); } }
        /// <summary>
        /// As in the invite type, this string is outside the data contract and only changes through
        /// the UserRole setter or direct assignment.
        /// </summary>
        public String AccessControlConfigurationsStr { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Title of the user's job.")]
        public string JobTitle { get; set; }

        [DataMember(IsRequired = false)]
        [Description("If the user can add purchase or not.")]
        public bool? CanAddPurchase { get; set; }

        [DataMember(IsRequired = false)]
        [Description("If the user can request virtual cards or not.")]
        public bool? HasVirtualPayment { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Unique identifier of the user default project.")]
        public Guid? DefaultProjectId { get; set; }

        /// <summary>
        /// The member is serialized as IKRates_Id, which differs from the invite type's IKRatesId.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Unique identifier of the mileage compensation rates.")]
        public Guid? IKRates_Id { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Reference of the mileage compensation rates.")]
        public string IKRatesReference { get; set; }

        [DataMember(IsRequired = false)]
        [Description("List of additional validators of the user.")]
        public List<ValidatorInput> AdditionalValidators { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Reference of user configuration settings")]
        public string ConfigurationSettingsReference { get; set; }

        [DataMember(IsRequired = false)]
        [Description("List of tags' names that will be assigned to the user.")]
        public List<string> TagsToAssign { get; set; }

        /// <summary>
        /// TagsToUnassign exists only on the update type, so an update can both add tags and remove
        /// others in one request.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("List of tags' names that will be unassigned from the user.")]
        public List<string> TagsToUnassign { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Default custom fields value to assign. It's a dictionary which consists of Custom fields Ids as keys and custom fields values external Ids as values.")]
        public Dictionary<Guid, string> DefaultCustomFieldsValues { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Additional information about the user.")]
        public string ExtraData { get; set; }

        #endregion User properties
    }

    /// <summary>
    /// Describes one additional validator for a user. It is used both in invite requests and when
    /// UserUpdateInput is built from an existing user.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ValidatorInput
    {
        /// <summary>
        /// JsonConstructor makes Json.NET use this empty constructor and then fill the properties,
        /// instead of picking the constructor that takes parameters.
        /// </summary>
        [JsonConstructor]
        public ValidatorInput()
        {
        }

        /// <summary>
        /// Used by UserUpdateInput to rebuild validators from a UserResult. The skip conditions and
        /// the rule ids stay null when not given.
        /// </summary>
        public ValidatorInput(string mail, decimal minimumAmount, ValidatorSkipConditions? skipConditions = null, List<string> rulesExternalIdsToAssign = null)
        {
            this.Mail = mail;
            this.MinimumAmount = minimumAmount;
            this.SkipConditions = skipConditions;
            this.RulesExternalIdsToAssign = rulesExternalIdsToAssign;
        }

        [DataMember(IsRequired = true)]
        [Description("Mail of the validator.")]
        public string Mail { get; set; }

        /// <summary>
        /// MinimumAmount is a non-nullable decimal, so leaving it out of a payload yields 0.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("If the expense's amount exceeds this minimum amount, the expense should be sent to the validator.")]
        public decimal MinimumAmount { get; set; }

        /// <summary>
        /// The member is nullable, so an omitted value stays null on this object. Per its
        /// Description, the default of 'None' is applied somewhere other than this object.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Enum flag attribute which represents the conditions that could skip the validator's validation level, If omitted, Skip Condition will be set to the default value which is 'None': ")]
        public ValidatorSkipConditions? SkipConditions { get; set; }

        /// <summary>
        /// The external ids of the rules are sent as plain strings and are not resolved or checked
        /// here.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("List of the external identifiers of the rules to assign to the validator.")]
        public List<string> RulesExternalIdsToAssign { get; set; }
    }

    /// <summary>
    /// VAT breakdown of one expense. Rates and Values are parallel arrays, so the rate at index i
    /// goes with the value at index i.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VatInput : IVAT
    {
        /// <summary>
        /// This is the only constructor, so Json.NET builds the object through it and matches the
        /// JSON property names to the parameter names rates, values, vatFreeAmount and tips.
        /// </summary>
        public VatInput(decimal[] rates, decimal[] values, decimal? vatFreeAmount, decimal? tips)
        {
            Rates = rates;
            Values = values;
            VatFreeAmount = vatFreeAmount;
            Tips = tips;
        }

        [DataMember(IsRequired = true)]
        [Description("Rates of the expense VAT.")]
        public decimal[] Rates { get; set; }

        [DataMember(IsRequired = true)]
        [Description("Values of the expense VAT.")]
        public decimal[] Values { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Vat Free Amount (Vat value when the rate is equal to 0).")]
        public decimal? VatFreeAmount { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Tips amount of the expense.")]
        public decimal? Tips { get; set; }

        /// <summary>
        /// Reports a mismatch between the two parallel arrays. The check runs only when both arrays
        /// hold items.
        /// </summary>
        public static bool IsInvalidVatFormat(decimal[] rates, decimal[] values)
        {
            // For example, rates {20, 10} with values {4} returns true, but rates null with values
            // {4} returns false, because an absent or empty array on either side is never reported
            // here.
            return !rates.IsNullOrEmpty() && !values.IsNullOrEmpty() && rates.Length != values.Length;
        }

        /// <summary>
        /// Reports a VAT total that exceeds the invoice amount. It only applies when both a
        /// VAT-free amount and at least one VAT value are supplied.
        /// </summary>
        public static bool IsInvalidVatValue(decimal invoiceValue, decimal[] values, decimal? vatFreeAmount)
        {
            // Magnitudes are compared so refunds work the same way. Invoice 100, VAT-free 90 and
            // values {15} give 100 - 105 = -5, which is invalid. Invoice -100, VAT-free -90 and
            // values {-5} give 100 - 95 = 5, which is valid. A difference of exactly 0 is valid.
            return vatFreeAmount != null && !values.IsNullOrEmpty() && Math.Abs(invoiceValue) - Math.Abs((vatFreeAmount.Value + values.Sum())) < 0;
        }
    }

    /// <summary>
    /// Carries corrected recognition fields for one uploaded file. Every member is an optional
    /// DataMember, so only the fields being corrected need values.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ImproveApiOcrResultsInput
    {
        public ImproveApiOcrResultsInput()
        {
        }

        /// <summary>
        /// Only fileId is mandatory. The date parameter's default for a nullable DateTime is null,
        /// like the other omitted arguments.
        /// </summary>
        public ImproveApiOcrResultsInput(Guid fileId, decimal? value = null, string vatStr = null, string currency = null, string merchantCountry = null,
            DateTime? date = default, string merchantName = null, string merchantCity = null, string merchantZipCode = null, string merchantAddress = null, string merchantInvoiceId = null,
            string primitiveCategory = null, string clientName = null)
        {
            this.File_Id = fileId;
            this.Value = value;
            this.VATStr = vatStr;
            this.Currency = currency;
            this.MerchantCountry = merchantCountry;
            this.Date = date;
            this.MerchantName = merchantName;
            this.MerchantAddress = merchantAddress;
            this.MerchantCity = merchantCity;
            this.MerchantZipCode = merchantZipCode;
            this.MerchantInvoiceId = merchantInvoiceId;
            this.PrimitiveCategory = primitiveCategory;
            this.ClientName = clientName;
        }

        /// <summary>
        /// File_Id identifies which uploaded file the corrections refer to. As a non-nullable Guid,
        /// it is Guid.Empty when missing from a payload.
        /// </summary>
        [DataMember]
        public Guid File_Id { get; set; }

        [DataMember]
        public string PrimitiveCategory { get; set; }

        [DataMember]
        public decimal? Value { get; set; }

        /// <summary>
        /// VATStr keeps the VAT as a single string, unlike the structured arrays of VatInput, and
        /// it is stored unparsed.
        /// </summary>
        [DataMember]
        public string VATStr { get; set; }

        [DataMember]
        public string Currency { get; set; }
 
        [DataMember]
        public string MerchantCountry { get; set; }

        [DataMember]
        public DateTime? Date { get; set; }

        [DataMember]
        public string MerchantName { get; set; }

        [DataMember]
        public string MerchantCity { get; set; }

        [DataMember]
        public string MerchantInvoiceId { get; set; }

        [DataMember]
        public string MerchantZipCode { get; set; }

        [DataMember]
        public string MerchantAddress { get; set; }

        [DataMember]
        public string ClientName { get; set; }
    }

    /// <summary>
    /// Describes one custom field as returned by the API. It implements the identity, persistence
    /// and public custom field interfaces so it can be handled like the stored model.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CustomFieldResponse : IWithId, IPersistentObject, NoteDeFraisPortable.WebService.Api.Interfaces.ICustomFieldPublicAPI
    {
        [DataMember]
        [Description("Identifer of the custom field.")]
        public Guid Id { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Name of the custom field.")]
        public string FieldName { get; set; }

        [DataMember(IsRequired = true)]
        [Description("Displayed label of the custom field in French.")]
        public string DisplayLabelFR { get; set; }

        [DataMember(IsRequired = true)]
        [Description("Displayed label of the custom field in English.")]
        public string DisplayLabelEN { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Tooltip of the custom field in French.")]
        public string TooltipFR { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Tooltip of the custom field in English.")]
        public string TooltipEN { get; set; }

        [DataMember(IsRequired = true)]
        [Description("Enum attribute which is the field type of the custom field : ")]
        public FieldTypeEnum FieldType { get; set; }

        /// <summary>
        /// IsRequired is true but the type is nullable, so the member has to appear in a payload
        /// even though its value may be null.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Enum flag attribute which is the use type of the custom field : ")]
        public CustomFieldUseTypeEnum? CustomFieldUseType { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Maximum length of a text custom field.")]
        public int? MaxLength { get; set; }

        /// <summary>
        /// The bounds are strings so the same members can carry limits for both decimal and numeric
        /// field types. Parsing them is left to the consumer.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Minimum value of a decimal or numeric custom field.")]
        public string MinValue { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Maximum value of a decimal or numeric custom field.")]
        public string MaxValue { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Default value of the custom field.")]
        public string DefaultValue { get; set; }

        /// <summary>
        /// IsMandatory and IsActive are plain booleans, so a value missing from a payload reads as
        /// false.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("This boolean represents the custom field behavior whether it's required or optional.")]
        public bool IsMandatory { get; set; }

        [DataMember(IsRequired = true)]
        [Description("This boolean represents the custom field state whether it's hidden or visible.")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Categories_Id is a single string, not a list.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Categories related to the custom field.")]
        public string Categories_Id { get; set; }

        [DataMember(IsRequired = false)]
        [Description("External unique identifier of the custom field.")]
        public string ExternalId { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Parent unique identifier of the custom field.")]
        public Guid? CustomFieldParentId { get; set; }

        /// <summary>
        /// The empty constructor lets serializers create the object and set each property
        /// afterwards.
        /// </summary>
        public CustomFieldResponse()
        {

        }
    }
}
