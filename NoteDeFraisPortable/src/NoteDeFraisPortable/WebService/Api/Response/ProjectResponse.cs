namespace NoteDeFraisPortable.WebService.Api.Response
{
    using Bratera.Service.Common;
    using Newtonsoft.Json;
    using NoteDeFraisPortable.Model;
    using NoteDeFraisPortable.WebService.Api.Input;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Return the project.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ProjectResponse : IProjectPublicAPI
    {
        /// <summary>
        /// Gets or sets unique identifier of the project.
        /// </summary>
        [Description("Unique identifier of the project.")]
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets specifies if expenses assigned to this project can be billable to client or not.
        /// </summary>
        [Description("Specifies if expenses assigned to this project can be billable to client or not.")]
        [DataMember]
        public bool HasBillable { get; set; }

        /// <summary>
        /// Gets or sets start date of the project.
        /// </summary>
        [Description("Start date of the project. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        [JsonProperty]
        [JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [DataMember]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or sets end date of the project.
        /// </summary>
        [Description("End date of the project. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        [JsonProperty]
        [JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [DataMember]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Active.
        /// </summary>
        [Description("Specifies if the project is Active.")]
        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets mileage configuration.
        /// </summary>
        [Description("Mileage configuration of the project.")]
        [DataMember]
        public string MileageConfigurationsStr { get; set; }

        /// <summary>
        /// Gets or sets address of the project.
        /// </summary>
        [Description("Address of the project.")]
        [DataMember]
        public string Address { get; set; }

        /// <summary>
        /// Gets or sets zipCode of the project.
        /// </summary>
        [Description("Zip code of the project.")]
        [DataMember]
        public string ZipCode { get; set; }

        /// <summary>
        /// Gets or sets city of the project.
        /// </summary>
        [Description("City of the project.")]
        [DataMember]
        public string City { get; set; }

        /// <summary>
        /// Gets or sets permanent unique id from ERP database.
        /// </summary>
        [Description("External identifier of the project.")]
        [DataMember]
        public string ExternalId { get; set; }

        /// <summary>
        /// Gets or sets name of the project.
        /// </summary>
        [Description("Name of the Project.")]
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets reference of the project.
        /// </summary>
        [Description("Reference of the project")]
        [DataMember]
        public string ProjectRef { get; set; }

        /// <summary>
        /// Gets or sets unique ID of validator.
        /// </summary>
        [Description("Unique validator identifier of the project.")]
        [DataMember]
        public Guid? Validator_Id { get; set; }

        /// <summary>
        /// Gets or sets unique ID of reviewer.
        /// </summary>
        [Description("Unique  reviwer identifier of the project.")]
        [DataMember]
        public Guid? Reviewer_Id { get; set; }

        /// <summary>
        /// Gets or sets the client name.
        /// </summary>
        [Description("Client name of the project.")]
        [DataMember]
        public string ClientName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [for all company].
        /// </summary>
        [Description("Project is shared with all users.")]
        [DataMember]
        public bool ForAllCompany { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the billable is by default.
        /// </summary>
        [Description("Specifies if the expenses assigned to the project are billable by default.")]
        [DataMember]
        public bool? IsBillableDefaultValue { get; set; }

        /// <summary>
        /// Gets or sets payId2.
        /// </summary>
        [Description("First analytical axis relevant to the project.")]
        [DataMember]
        public string PayId2 { get; set; }

        /// <summary>
        /// Gets or sets the currency of the Project.
        /// </summary>
        /// <value>
        /// The currency of the Project.
        /// </value>
        [Description("Currency code of the project. Respects the standard ISO 4217.")]
        [DataMember]
        public string Currency { get; set; }

        /// <summary>
        /// Gets or sets the Additional informations.
        /// </summary>
        /// <value>
        /// The Additional informations.
        /// </value>
        [Description("Additional information about the project.")]
        [DataMember]
        public string ExtraData { get; set; }

        /// <summary>
        /// Gets or sets value that describes if the Project is used to describe the User or to Base.
        /// </summary>
        /// <value>
        /// The Project use type.
        /// </value>
        [Description("Enum flag attribute that shows to which entity the project will be applied to :" +
            "\r\n None = 0, User = 4096, Base = 65536, UserAndBase = 69632")]
        [DataMember]
        public DropDownUseType? ProjectUseType { get; set; }

        /// <summary>
        /// Gets or sets the custom field identifier.
        /// </summary>
        /// <value>
        /// The custom field identifier.
        /// </value>
        [Description("Unique custom field identifier related to the project.")]
        [DataMember]
        public Guid CustomField_Id { get; set; }

        /// <summary>
        /// Gets or sets unique ID related to the parent custom Field.
        /// </summary>
        [Description("Unique parent custom Field identifier related to the project.")]
        [DataMember]
        public Guid? CustomFieldParent_Id { get; set; }

        /// <summary>
        /// Gets or sets list of unique IDs of categories, Separeted by ','.
        /// </summary>
        [Description("Restrict expenses related to the project to certain categories. The identifiers of the specified categories must be seperated by ','.")]
        [DataMember]
        public string CategoriesIdsStr { get; set; }

        /// <summary>
        /// Gets or sets the validator full name.
        /// </summary>
        [Description("Validator full name of the project.")]
        [DataMember]
        public string ValidatorFullName { get; set; }

        /// <summary>
        /// Gets or sets the validator mail.
        /// </summary>
        [Description("Validator mail of the project.")]
        [DataMember]
        public string ValidatorMail { get; set; }

        /// <summary>
        /// Gets or sets the reviewer full name.
        /// </summary>
        [Description("Reviwer full name of the project.")]
        [DataMember]
        public string ReviewerFullName { get; set; }

        /// <summary>
        /// Gets or sets the reviewer mail.
        /// </summary>
        [Description("Reviewer mail of the project.")]
        [DataMember]
        public string ReviewerMail { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [read only].
        /// </summary>
        [Description("Shows if the project is just read only.")]
        [DataMember]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating project tags.
        /// </summary>
        [Description("List of tags of the project.")]
        [DataMember]
        public List<TagResponse> ProjectTags { get; set; }

        /// <summary>
        /// Gets or sets a value indicating project validators.
        /// </summary>
        [Description("List of project's validators.")]
        [DataMember]
        public List<ValidatorInput> ProjectValidators { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectResponse"/> class.
        /// </summary>
        public ProjectResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectResponse"/> class.
        /// </summary>
        /// <param name="id">Unique identifier of the project.</param>
        /// <param name="hasBillable"> Specifies if expenses assigned to this project can be billable to client or not.</param>
        /// <param name="startDate">Start date of the project.</param>
        /// <param name="endDate">End date of the project.</param>
        /// <param name="isActive">Specifies if the project is Active.</param>
        /// <param name="mileageConfigurationsStr">Mileage configuration of the project.</param>
        /// <param name="address">Address of the project.</param>
        /// <param name="zipCode">Zip code of the project.</param>
        /// <param name="city">City of the project.</param>
        /// <param name="externalId">External identifier of the project.</param>
        /// <param name="name">Name of the Project.</param>
        /// <param name="projectRef"> Reference of the project.</param>
        /// <param name="validator_Id">Unique validator identifier of the project.</param>
        /// <param name="reviewer_Id">Unique  reviwer identifier of the project.</param>
        /// <param name="clientName">Client name of the project.</param>
        /// <param name="forAllCompany">Project is shared with all users.</param>
        /// <param name="isBillableDefaultValue">Specifies if the expenses assigned to the project are billable by default.</param>
        /// <param name="payId2"> First analytical axis relevant to the project.</param>
        /// <param name="currency">Currency code of the project.</param>
        /// <param name="extraData">Additional information about the project.</param>
        /// <param name="projectUseType">Enum flag attribute that shows to which entity the project will be applied to <see cref="DropDownUseType"/>.</param>
        /// <param name="customField_Id">Unique custom field identifier related to the project.</param>
        /// <param name="customFieldParent_Id">Unique parent custom Field identifier related to the project.</param>
        /// <param name="description">Description.</param>
        /// <param name="categoriesIdsStr">Restrict expenses related to the project to certain categories. The identifiers of the specified categories must be seperated by ','.</param>
        /// <param name="validatorFullName">Validator full name of the project.</param>
        /// <param name="validatorMail">Validator mail of the project.</param>
        /// <param name="reviewerFullName">Reviwer full name of the project.</param>
        /// <param name="reviewerMail">Reviewer mail of the project.</param>
        /// <param name="isReadOnly">Shows if the project is just read only.</param>
        /// <param name="projectTags">List of tags of the project.</param>
        /// <param name="projectValidators">List of project's validators.</param>
        public ProjectResponse(Guid id, bool hasBillable, DateTime? startDate, DateTime? endDate, bool isActive, string mileageConfigurationsStr, string address, string zipCode, string city, string externalId, string name, string projectRef, Guid? validator_Id,
            Guid? reviewer_Id, string clientName, bool forAllCompany, bool? isBillableDefaultValue, string payId2, string currency, string extraData, DropDownUseType? projectUseType, Guid customField_Id, Guid? customFieldParent_Id, string description, string categoriesIdsStr
            , string validatorFullName ,string validatorMail, string reviewerFullName, string reviewerMail, bool isReadOnly, List<TagResponse> projectTags, List<ValidatorInput> projectValidators)
        {
            // Every argument is copied to the property of the same meaning, except description,
            // which is taken but never stored.
            Id = id;
            HasBillable = hasBillable;
            // Both dates are nullable and are written through IsoDateTimeConverterFixedFormat for
            // Json.
            StartDate = startDate;
            EndDate = endDate;
            IsActive = isActive;
            MileageConfigurationsStr = mileageConfigurationsStr;
            Address = address;
            ZipCode = zipCode;
            City = city;
            ExternalId = externalId;
            Name = name;
            ProjectRef = projectRef;
            // Validator and reviewer identifiers are nullable; their names and mails are set
            // separately and nothing ties them together.
            Validator_Id = validator_Id;
            Reviewer_Id = reviewer_Id;
            ClientName = clientName;
            ForAllCompany = forAllCompany;
            // Null here means no default was given, which is different from false.
            IsBillableDefaultValue = isBillableDefaultValue;
            PayId2 = payId2;
            Currency = currency;
            ExtraData = extraData;
            // ProjectUseType is a flag set, so UserAndBase is the bitwise OR of User and Base:
            // 4096 | 65536 = 69632.
            ProjectUseType = projectUseType;
            // CustomField_Id is not nullable, so a missing value becomes Guid.Empty.
            CustomField_Id = customField_Id;
            CustomFieldParent_Id = customFieldParent_Id;
            // The category identifiers stay one comma-separated string; they are not split or
            // checked here.
            CategoriesIdsStr = categoriesIdsStr;
            ValidatorFullName = validatorFullName;
            ValidatorMail = validatorMail;
            ReviewerFullName = reviewerFullName;
            ReviewerMail = reviewerMail;
            IsReadOnly = isReadOnly;
            // The lists are stored by reference and may be null.
            ProjectTags = projectTags;
            ProjectValidators = projectValidators;
        }
    }
}
