using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Assignment of a user to a project. It shares IAddOrUpdateUserProjectInput with
    /// AssignUserToCustomFieldValueInput, so both payloads carry the same set of assignment fields.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/VelmemexTechData")]
    public class AddUserProjectInput : IAddOrUpdateUserProjectInput
    {
        // Needed for MVC DataBinding
        public AddUserProjectInput()
        {
        }

        /// <summary>
        /// The mileageConfiguration argument is stored raw in MileageConfigurationsStr. It is
        /// exposed as MileageConfigurations and is not parsed here.
        /// </summary>
        public AddUserProjectInput(
            string projectExternalId, DateTime? startDate, DateTime? endDate,
            string userMail, string userPayId, bool hasBillable, string zipCode,
            string city, string address, bool isActive, string mileageConfiguration, string extraData)
        {
            ProjectExternalId = projectExternalId;
            // The "o" round-trip format keeps full precision and the offset, e.g.
            // 2018-06-04T08:30:15.0230000Z for a UTC value. A null date leaves the string null, so
            // the member is omitted or sent empty.
            StartDateStr = startDate?.ToString("o", CultureInfo.InvariantCulture);
            EndDateStr = endDate?.ToString("o", CultureInfo.InvariantCulture);
            UserMail = userMail;
            UserPayId = userPayId;
            HasBillable = hasBillable;
            ZipCode = zipCode;
            City = city;
            Address = address;
            IsActive = isActive;
            MileageConfigurationsStr = mileageConfiguration;
            ExtraData = extraData;
        }

        /// <summary>
        /// Gets or sets the project external identifier.
        /// </summary>
        /// <value>
        /// The project external identifier.
        /// </value>
        [DataMember(IsRequired = true), Description("External identifier of the project.")]
        public string ProjectExternalId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has billable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has billable; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = true), Description("If the project has billable expenses or not.")]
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
        [Description("Start date of the assignment of the project. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? StartDate
        {
            // The string is the only source of truth. This getter parses it each time it is read.
            get
            {
                // This TryParse overload uses the current thread culture, so day and month order
                // for ambiguous non-ISO text depends on the server locale. Null or unparseable
                // text yields null.
                if (DateTime.TryParse(StartDateStr, out DateTime startDate))
                    return startDate;

                return null;
            }
            // The empty setter lets binders assign StartDate without error. Any assigned value is
            // discarded, and reads always reflect StartDateStr.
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
        [Description("End date of the assignment of the project. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? EndDate
        {
            get
            {
                // Null, empty, or whitespace-only text means no end date, so the getter returns
                // null.
                if (string.IsNullOrWhiteSpace(EndDateStr))
                    return null;

                // Text that is not blank but cannot be parsed is no end date either.
                if (DateTime.TryParse(EndDateStr, out DateTime endDate))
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
        [DataMember(IsRequired = true), Description("If the project is active or not.")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets the project mileage configurations.
        /// </summary>
        /// <value>
        /// The mileage configuration.
        /// </value>
        [DataMember(Name = "MileageConfigurations", IsRequired = false), Description("Mileage Configurations of the project.")]
        public string MileageConfigurationsStr { get; set; }

        /// <summary>
        /// Gets or sets the address of the assignment user address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        [DataMember(IsRequired = false), Description("Address of the project.")]
        public string Address { get; set; }
        /// <summary>
        /// Gets or sets the zip code of the assignment user address.
        /// </summary>
        /// <value>
        /// The zip code.
        /// </value>
        [DataMember(IsRequired = false), Description("Zip code of the project.")]
        public string ZipCode { get; set; }

        /// <summary>
        /// Gets or sets the city of the assignment user address.
        /// </summary>
        /// <value>
        /// The city.
        /// </value>
        [DataMember(IsRequired = false), Description("City of the project.")]
        public string City { get; set; }

        /// <summary>
        /// Gets or sets the user mail of the assignment.
        /// </summary>
        /// <value>
        /// The user mail.
        /// </value>
        [DataMember(IsRequired = true), Description("Mail of the user assigned to the project.")]
        public string UserMail { get; set; }

        /// <summary>
        /// Gets or sets the user serial of the assignment.
        /// </summary>
        /// <value>
        /// The user pay identifier.
        /// </value>
        [DataMember(IsRequired = true), Description("Serail of the user assigned to the project.")]
        public string UserPayId { get; set; }

        /// <summary>
        /// Gets or sets the extra data for the project assignment.
        /// </summary>
        /// <value>
        /// Extra data.
        /// </value>
        [DataMember(IsRequired = false), Description("Extrat data for the project.")]
        public string ExtraData { get; set; }
    }
}
