namespace NoteDeFraisPortable.WebService.Api.Input
{
    using NoteDeFraisPortable.Model;
    using NoteDeFraisPortable.WebService.Api.Input;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// The contract namespace must match the one clients use. The same type serves both creating
    /// and updating a project.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddOrUpdateProjectInput : IAddProjectInput
    {
        #region Constructors

        /// <summary>
        /// Parameterless constructor for serializers that fill members after construction.
        /// </summary>
        public AddOrUpdateProjectInput()
        {
        }

        /// <summary>
        /// Copies each argument into its member. The start and end dates are stored as ISO 8601
        /// text in StartDateStr and EndDateStr.
        /// </summary>
        public AddOrUpdateProjectInput(
            bool hasBillable,
            DateTime? startDate,
            DateTime? endDate,
            bool isActive,
            string mileageConfigurationsStr,
            string address,
            string zipCode,
            string city,
            string externalId,
            string name,
            string projectRef,
            string validatorMail,
            string reviewerMail,
            Guid? validatorId,
            Guid? reviewerId,
            string clientName,
            bool forAllCompany,
            bool? isBillableDefaultValue,
            string currency,
            string extraData,
            DropDownUseType? projectUseType,
            string description,
            string categoriesIdsStr,
            List<string> tagsToAssign,
            List<string> tagsToUnassign,
            List<ValidatorInput> projectValidators,
            List<string> affectedUsersPayIds,
            List<string> affectedUsersMails
            )
        {
            // The assignments are independent, so their order is irrelevant.
            this.HasBillable = hasBillable;
            this.StartDateStr = startDate?.ToString("o");
            this.EndDateStr = endDate?.ToString("o");
            this.IsActive = isActive;
            // This string is serialized under the name "MileageConfigurations" and is passed
            // through unparsed.
            this.MileageConfigurationsStr = mileageConfigurationsStr;
            this.Address = address;
            this.ZipCode = zipCode;
            this.City = city;
            this.ExternalId = externalId;
            this.Name = name;
            this.ProjectRef = projectRef;
            this.ValidatorMail = validatorMail;
            this.ReviewerMail = reviewerMail;
            this.Validator_Id = validatorId;
            this.Reviewer_Id = reviewerId;
            this.ClientName = clientName;
            this.ForAllCompany = forAllCompany;
            this.IsBillableDefaultValue = isBillableDefaultValue;
            this.Currency = currency;
            this.ExtraData = extraData;
            this.ProjectUseType = projectUseType;
            this.Description = description;
            // This is the raw comma-separated text. It is not split or validated here.
            this.CategoriesIdsStr = categoriesIdsStr;
            this.TagsToAssign = tagsToAssign;
            this.TagsToUnassign = tagsToUnassign;
            // The lists are stored as given, without copying, so later changes to the caller's
            // lists show through.
            this.ProjectValidators = projectValidators;
            this.AffectedUsersPayIds = affectedUsersPayIds;
            this.AffectedUsersMails = affectedUsersMails;
        }

        #endregion
        #region [DataMemeber] AddProject

        /// <summary>
        /// Specifies if expenses assigned to this project can be 
        /// billable to client or not.
        /// </summary>
        [DataMember(IsRequired = true), Description("Specifies if expenses assigned to this project can be billable to client or not.")]
        public bool HasBillable { get; set; }

        /// <summary>
        /// Start date of the project. 
        /// Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember(Name = "StartDate", IsRequired = false), Description("Start date of the project. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public string StartDateStr { get; set; }


        /// <summary>
        /// Start date of the project. 
        /// Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        public DateTime? StartDate
        {
            // Derived from StartDateStr on every read. A null or unparsable string gives null, and
            // parsing uses the current culture.
            get => DateTime.TryParse(this.StartDateStr, out var datetime) ? datetime : (DateTime?)null;
            // Assignments are ignored, so only StartDateStr can change the start date.
            set
            {
                // do nothing
            }

        }

        /// <summary>
        /// End date of the project. 
        /// Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember(Name = "EndDate", IsRequired = false), Description("End date of the project. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public string EndDateStr { get; set; }

        /// <summary>
        /// End date of the project. 
        /// Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        public DateTime? EndDate
        {
            // Derived from EndDateStr with the same rules as StartDate. Nothing here checks that
            // the end date comes after the start date.
            get => DateTime.TryParse(this.EndDateStr, out var datetime) ? datetime : (DateTime?)null;
            // Assignments are ignored, so only EndDateStr can change the end date.
            set
            {
                // do nothing
            }

        }

        /// <summary>
        /// Specifies if the project is Active.
        /// </summary>
        [DataMember(IsRequired = true), Description("Specifies if the project is Active.")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Mileage Configurations of the project.
        /// </summary>
        [DataMember(Name = "MileageConfigurations", IsRequired = false), Description("Mileage Configurations of the project.")]
        public string MileageConfigurationsStr { get; set; }

        /// <summary>
        /// Address of the project.
        /// </summary>
        [DataMember(IsRequired = false), Description("Address of the project.")]
        public string Address { get; set; }

        /// <summary>
        /// Zip code of the project.
        /// </summary>
        [DataMember(IsRequired = false), Description("Zip code of the project.")]
        public string ZipCode { get; set; }

        /// <summary>
        /// City of the project.
        /// </summary>
        [DataMember(IsRequired = false), Description("City of the project.")]
        public string City { get; set; }

        /// <summary>
        /// External identifier of the project.
        /// </summary>
        [DataMember(IsRequired = true), Description("External identifier of the project.")]
        public string ExternalId { get; set; }

        /// <summary>
        /// Name of the project.
        /// The length of the field should not exceed 255 letters. Otherwise, it will be truncated
        /// </summary>
        [DataMember(IsRequired = true), Description("Name of the project. The length of the field should not exceed 255 letters. Otherwise, it will be truncated")]
        public string Name { get; set; }

        /// <summary>
        /// Reference of the project.
        /// </summary>
        [DataMember(IsRequired = true), Description("Reference of the project.")]
        public string ProjectRef { get; set; }

        /// <summary>
        /// Unique identifier of the project validator.
        /// </summary>
        [DataMember(IsRequired = false), Description("Unique identifier of the project validator.")]
        public Guid? Validator_Id { get; set; }

        /// <summary>
        /// Mail of the project validator.
        /// </summary>
        [DataMember(IsRequired = false), Description("Mail of the project validator.")]
        public string ValidatorMail { get; set; }

        /// <summary>
        /// Unique identifier of the project reviewer.
        /// </summary>
        [DataMember(IsRequired = false), Description("Unique identifier of the project reviewer.")]
        public Guid? Reviewer_Id { get; set; }

        /// <summary>
        /// Mail of the project reviewer.
        /// </summary>
        [DataMember(IsRequired = false), Description("Mail of the project reviewer.")]
        public string ReviewerMail { get; set; }

        /// <summary>
        /// Name of the client.
        /// </summary>
        [DataMember(IsRequired = false), Description("Name of the client.")]
        public string ClientName { get; set; }

        /// <summary>
        /// Specifies if the project is for all company or not.
        /// </summary>
        [DataMember(IsRequired = true), Description("Specifies if the project is for all company or not.")]
        public bool ForAllCompany { get; set; }

        /// <summary>
        /// Specifies if the expenses assigned to the project are billable by default.
        /// </summary>
        [DataMember(IsRequired = false), Description("Specifies if the expenses assigned to the project are billable by default.")]
        public bool? IsBillableDefaultValue { get; set; }

        /// <summary>
        /// Currency code of the project.
        /// Respects the standard ISO 4217.
        /// </summary>
        [DataMember(IsRequired = false), Description("Currency code of the project. Respects the standard ISO 4217.")]
        public string Currency { get; set; }

        /// <summary>
        /// Extrat data for the project.
        /// </summary>
        [DataMember(IsRequired = false), Description("Extrat data for the project.")]
        public string ExtraData { get; set; }

        /// <summary>
        /// Enum flag attribute which is the use type of the project : 
        /// </summary>
        [DataMember(IsRequired = false), Description("Enum flag attribute which is the use type of the project : ")]
        public DropDownUseType? ProjectUseType { get; set; }

        /// <summary>
        /// Description about the project.
        /// </summary>
        [DataMember(IsRequired = false), Description("Description about the project.")]
        public string Description { get; set; }

        /// <summary>
        /// Restrict expenses related to the project to certain categories.
        /// The identifiers of the specified categories must be seperated by ','.
        /// </summary>
        [DataMember(Name = "CategoriesIds", IsRequired = false), Description("Restrict expenses related to the project to certain categories. The identifiers of the specified categories must be seperated by ','.")]
        public string CategoriesIdsStr { get; set; }

        /// <summary>
        /// List of users' analytical axis affected to the project.
        /// </summary>
        [DataMember(IsRequired = false), Description("List of users' analytical axis affected to the project.")]
        public List<string> AffectedUsersPayIds { get; set; }

        /// <summary>
        /// List of users' mails affected to the project.
        /// </summary>
        [DataMember(IsRequired = false), Description("List of users' mails affected to the project.")]
        public List<string> AffectedUsersMails { get; set; }

        /// <summary>
        /// List of tags' names that will be assigned to the project.
        /// </summary>
        [DataMember(IsRequired = false), Description("List of tags' names that will be assigned to the project.")]
        public List<string> TagsToAssign { get; set; }

        /// <summary>
        /// List of tags' names that will be unassigned from the project.
        /// </summary>
        [DataMember(IsRequired = false), Description("List of tags' names that will be unassigned from the project.")]
        public List<string> TagsToUnassign { get; set; }

        /// <summary>
        /// List of project's validators.
        /// </summary>
        [DataMember(IsRequired = false), Description("List of project's validators.")]
        public List<ValidatorInput> ProjectValidators { get; set; }

        #endregion
    }
}
