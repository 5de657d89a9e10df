using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// This is the custom field value counterpart of AddUserProjectInput. The shape is the same,
    /// but the identifier goes in ExternalId instead of ProjectExternalId.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/VelmemexTechData")]
    public class AssignUserToCustomFieldValueInput : IAddOrUpdateUserProjectInput
    {
        // Needed for MVC DataBinding
        public AssignUserToCustomFieldValueInput()
        {
        }

        /// <summary>
        /// The cfVExternalId argument maps to ExternalId, the member required by the contract.
        /// </summary>
        public AssignUserToCustomFieldValueInput(
            string cfVExternalId, DateTime? startDate, DateTime? endDate,
            string userMail, string userPayId, bool hasBillable, string zipCode,
            string city, string address, bool isActive, string mileageConfiguration, string extraData)
        {
            ExternalId = cfVExternalId;
            // The "o" format writes ISO 8601 round-trip text, e.g. 2018-06-04T08:30:15.0230000Z.
            // Null dates leave the strings null.
            StartDateStr = startDate?.ToString("o", CultureInfo.InvariantCulture);
            EndDateStr = endDate?.ToString("o", CultureInfo.InvariantCulture);
            UserMail = userMail;
            UserPayId = userPayId;
            HasBillable = hasBillable;
            ZipCode = zipCode;
            City = city;
            Address = address;
            IsActive = isActive;
            // Unlike AddUserProjectInput, this member has no DataMember Name override, so it
            // serializes as MileageConfigurationsStr.
            MileageConfigurationsStr = mileageConfiguration;
            ExtraData = extraData;
        }

        /// <summary>
        /// Gets or sets the custom field value identifier.
        /// </summary>
        /// <value>
        /// The custom field value identifier.
        /// </value>
        [DataMember(IsRequired = true), Description("External identifier of the custom field value.")]
        public string ExternalId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has billable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has billable; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = true), Description("If the custom field value has billable expenses or not.")]
        public bool HasBillable { get; set; }

        /// <summary>
        /// Gets or sets the start date string of the assignment.
        /// </summary>
        /// <value>
        /// The start date string.
        /// </value>
        [DataMember(Name = nameof(StartDate), IsRequired = false)]
        public string StartDateStr { get; set; }

        /// <summary>
        /// Gets or sets the start date of the assignment.
        /// </summary>
        /// <value>
        /// The start date.
        /// </value>
        [Description("Start date of the assignment of the custom field value. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? StartDate
        {
            get
            {
                // Parsing uses the invariant culture with DateTimeStyles.None, so the result does
                // not depend on the server locale. Null or unparseable text yields null.
                if (DateTime.TryParse(StartDateStr, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime startDate))
                    return startDate;

                return null;
            }
            // Assigned values are discarded, and reads always come from StartDateStr.
            set { }
        }

        /// <summary>
        /// Gets or sets the end date string of the assignment.
        /// </summary>
        /// <value>
        /// The end date string.
        /// </value>
        [DataMember(Name = nameof(EndDate), IsRequired = false)]
        public string EndDateStr { get; set; }

        /// <summary>
        /// Gets or sets the end date of the assignment.
        /// </summary>
        /// <value>
        /// The end date.
        /// </value>
        [Description("End date of the assignment of the custom field value. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? EndDate
        {
            get
            {
                // Blank text means no end date.
                if (string.IsNullOrWhiteSpace(EndDateStr))
                    return null;

                // Text that is not blank but cannot be parsed is no end date either.
                if (DateTime.TryParse(EndDateStr, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime endDate))
                    return endDate;

                return null;
            }
            // Assignments are ignored. EndDate is always derived from EndDateStr.
            set { }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the the assignment is active or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is active; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = true), Description("If the custom field value is active or not.")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets the custom field value mileage configurations.
        /// </summary>
        /// <value>
        /// The mileage configuration.
        /// </value>
        [DataMember(IsRequired = false), Description("Mileage Configurations of the custom field value.")]
        public string MileageConfigurationsStr { get; set; }

        /// <summary>
        /// Gets or sets the address of the assignment user address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        [DataMember(IsRequired = false), Description("Address of the custom field value.")]
        public string Address { get; set; }

        /// <summary>
        /// Gets or sets the zip code of the assignment user address.
        /// </summary>
        /// <value>
        /// The zip code.
        /// </value>
        [DataMember(IsRequired = false), Description("Zip code of the custom field value.")]
        public string ZipCode { get; set; }

        /// <summary>
        /// Gets or sets the city of the assignment user address.
        /// </summary>
        /// <value>
        /// The city.
        /// </value>
        [DataMember(IsRequired = false), Description("City of the custom field value.")]
        public string City { get; set; }

        /// <summary>
        /// Gets or sets the user mail of the assignment.
        /// </summary>
        /// <value>
        /// The user mail.
        /// </value>
        [DataMember(IsRequired = true), Description("Mail of the user assigned to the custom field value.")]
        public string UserMail { get; set; }

        /// <summary>
        /// Gets or sets the user serial of the assignment.
        /// </summary>
        /// <value>
        /// The user pay identifier.
        /// </value>
        [DataMember(IsRequired = true), Description("Serial of the user assigned to the custom field value.")]
        public string UserPayId { get; set; }

        /// <summary>
        /// Gets or sets the extra data for the project assignment.
        /// </summary>
        /// <value>
        /// Extra data.
        /// </value>
        [DataMember(IsRequired = false), Description("Extrat data for the custom field value.")]
        public string ExtraData { get; set; }

    }
}
