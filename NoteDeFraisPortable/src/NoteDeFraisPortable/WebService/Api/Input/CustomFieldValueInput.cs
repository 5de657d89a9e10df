using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// This class is used to import a new CustomFieldValue or update an existing one using the same ExternalId
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CustomFieldValueInput : ICustomFieldValueInput
    {
        /// <summary>
        /// External Id of the customfield value. Is required
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("External identifier of the custom field value.")]
        public string ExternalId { get; set; }

        /// <summary>
        /// Name of the customfield value. Is required
        /// </summary>
        [DataMember(IsRequired = true, Name = "Reference")]
        [Description("Reference of the custom field value. The length of the field should not exceed 255 letters. Otherwise, it will be truncated")]
        public string Name { get; set; }


        /// <summary>
        /// Value of the customfield value. Is required
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Value of the custom field value.")]
        public string Value { get; set; }

        /// <summary>
        /// IsActive of the customfield. Is required
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Specifies if the custom field value is active or not.")]
        public bool IsActive { get; set; }


        /// <summary>
        /// Start date of the customfield value.
        /// </summary>
        [DataMember(Name = "StartDate", IsRequired = false)]
        public string StartDateStr { get; set; }
        /// <summary>
        /// The starting date of the use of the custom field value. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [Description("The starting date of the use of the custom field value. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? StartDate
        {
            // The getter parses StartDateStr on every read; only the string is a DataMember, so
            // the wire value is the text itself.
            get
            {
                // The variable name says endDate, but here it holds the parsed start date.
                DateTime endDate;
                // TryParse follows the current culture and returns false on null or empty text, so
                // a missing or unparseable value yields null instead of an exception. For example,
                // "2018-06-04T08:30:15.023Z" parses, while "" gives null.
                if (DateTime.TryParse(StartDateStr, out endDate))
                    return endDate;
                return null;
            }
            // The setter is empty, so assigning StartDate has no effect; set StartDateStr instead.
            set
            {

            }
        }


        /// <summary>
        /// (Optional) End date of the customfield value.
        /// </summary>
        [DataMember(Name = "EndDate", IsRequired = false)]
        public string EndDateStr { get; set; }

        /// <summary>
        /// The ending date of the use of the custom field value. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [Description("The ending date of the use of the custom field value. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? EndDate
        {
            // This getter works the same way as StartDate, parsing EndDateStr on each read.
            get
            {
                DateTime endDate;
                // A null, empty or badly formed EndDateStr gives null, meaning there is no end
                // date.
                if (DateTime.TryParse(EndDateStr, out endDate))
                    return endDate;
                return null;
            }
            // Assigning EndDate is silently ignored; only EndDateStr carries the value.
            set
            {

            }
        }

        /// <summary>
        /// (Optional) CustomFieldValueUseType of the customfield value.
        /// </summary>
        [DataMember(Name = "UseType", IsRequired = false)]
        [Description("Enum flag attribute which is the use type of the custom field value : ")]
        public DropDownUseType? CustomFieldValueUseType { get; set; }

        /// <summary>
        /// (Optional) List of tags'names that will be assigned to the custom field value.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("List of tags'names that will be assigned to the custom field value.")]
        public List<string> TagsToAssign { get; set; }

        /// <summary>
        /// (Optional) List of parents'unique identifiers of the custom field separated by ; .
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("List of parents'unique identifiers of the custom field separated by ; .")]
        public List<string> ParentsIds { get; set; }

        /// <summary>
        /// (Optional) List of the serials of the users to be assigned to the custom field value.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("List of the serials of the users to be assigned to the custom field value.")]
        public List<string> AssignedUsersPayIds { get; set; }

        /// <summary>
        /// (Optional) List of the mails of the users to be assigned to the custom field value.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("List of the mails of the users to be assigned to the custom field value.")]
        public List<string> AssignedUsersMails { get; set; }
    }
}
