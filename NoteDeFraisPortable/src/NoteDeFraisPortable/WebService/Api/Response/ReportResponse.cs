using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Response with some report informations
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ReportResponse : IReportPublicAPI, IWithTagResponses
    {
        /// <summary>
        /// Json explicit constructor.
        /// </summary>
        [JsonConstructor]
        public ReportResponse()
        { }

        /// <exclude/>
        public ReportResponse(Guid reportId, string name, DateTime reportDateCreation, decimal? reportBudget,
            MissionState missionState, Guid userId, string userLastName, string userFirstName, string userMail, Guid? managerId, Guid? accountantId,
            Guid? reviewerId, int invoicesCount, decimal value, decimal valueToReimburse, decimal valueInLocalCurrency, decimal valueToReimburseInLocalCurrency,
            DateTime startDate, DateTime endDate, string userCurrency, string userLocalCurrency, string idShort, Guid? currentValidatorId,
            int invoiceAttachedFilesCount, List<TagResponse> reportTags)
        {
            // Parameters are positional and several neighbours share a type (four decimals, three
            // nullable Guids, two DateTimes), so swapping two arguments at a call site still
            // compiles and silently stores the wrong figure.
            Id = reportId;
            Name = name;
            DateCreation = reportDateCreation;
            Budget = reportBudget;
            State = missionState;
            // With EmitDefaultValue = false, an empty Guid here is omitted from the data contract
            // output rather than written as zeros.
            User_Id = userId;
            UserLastName = userLastName;
            UserFirstName = userFirstName;
            UserMail = userMail;
            Manager_Id = managerId;
            Accountant_Id = accountantId;
            Reviewer_Id = reviewerId;
            InvoicesCount = invoicesCount;
            // The parameter list puts valueToReimburse before valueInLocalCurrency, while these
            // assignments take them in the other order; match each value by name, not by position.
            Value = value;
            ValueInLocalCurrency = valueInLocalCurrency;
            ValueToReimburse = valueToReimburse;
            ValueToReimburseInLocalCurrency = valueToReimburseInLocalCurrency;
            // StartDate and EndDate are not checked against each other here, so any pair given is
            // kept as is.
            StartDate = startDate;
            EndDate = endDate;
            UserCurrency = userCurrency;
            UserLocalCurrency = userLocalCurrency;
            // IdShort is stored as given, and a null or empty string passes through unchanged.
            IdShort = idShort;
            // A null validator is kept; since this member has no EmitDefaultValue = false, it is
            // still written to the data contract as an explicit nil.
            CurrentValidator_Id = currentValidatorId;
            InvoiceAttachedFilesCount = invoiceAttachedFilesCount;
            // The list reference is stored as is, so later changes the caller makes to that list
            // show up in this response. The member is serialized under the name "ReportTags", and
            // a null list is left out of the data contract output because EmitDefaultValue is
            // false.
            TagResponses = reportTags;
        }

        /// <summary>
        /// Unique report identifier.
        /// </summary>
        [DataMember, Description("Unique report identifier.")]
        public Guid Id { get; set; }

        /// <summary>
        /// Name of the report.
        /// </summary>
        [DataMember, Description("Name of the report.")]
        public string Name { get; set; }

        /// <summary>
        /// Creation date of the report. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember, JsonProperty, JsonConverter(typeof(IsoDateTimeConverterFixedFormat)),
         Description("Creation date of the report. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime DateCreation { get; set; }

        /// <summary>
        /// Budget of the report.
        /// </summary>
        [DataMember, Description("Budget of the report.")]
        public decimal? Budget { get; set; }

        /// <summary>
        /// State of the report : Active, rejected, validated...
        /// </summary>
        [DataMember, Description("State of the report : Active, rejected, validated...")]
        public MissionState State { get; set; }

        /// <summary>
        /// Unique identifier of report's owner.
        /// </summary>
        [DataMember(EmitDefaultValue = false), Description("Unique identifier of report's owner.")]
        public Guid User_Id { get; set; }

        /// <summary>
        /// Last name of report's owner.
        /// </summary>
        [DataMember(EmitDefaultValue = false), Description("Last name of report's owner.")]
        public string UserLastName { get; set; }

        /// <summary>
        /// First name of report's owner.
        /// </summary>
        [DataMember(EmitDefaultValue = false), Description("First name of report's owner.")]
        public string UserFirstName { get; set; }

        /// <summary>
        /// Mail of report's owner.
        /// </summary>
        [DataMember(EmitDefaultValue = false), Description("Mail of report's owner.")]
        public string UserMail { get; set; }

        /// <summary>
        /// Unique manager identifier of the report's user.
        /// </summary>
        [DataMember(EmitDefaultValue = false), Description("Unique manager identifier of the report's user.")]
        public Guid? Manager_Id { get; set; }

        /// <summary>
        /// Unique accountant identifier of the report's user.
        /// </summary>
        [DataMember(EmitDefaultValue = false), Description("Unique accountant identifier of the report's user.")]
        public Guid? Accountant_Id { get; set; }

        /// <summary>
        /// Unique reviwer identifier of the report's user
        /// </summary>
        [DataMember(EmitDefaultValue = false), Description("Unique reviwer identifier of the report's user")]
        public Guid? Reviewer_Id { get; set; }

        /// <summary>
        /// Invoices count related to the report.
        /// </summary>
        [DataMember, Description("Invoices count related to the report.")]
        public int InvoicesCount { get; set; }

        /// <summary>
        /// Value of the report.
        /// </summary>
        [DataMember, Description("Value of the report.")]
        public decimal Value { get; set; }

        /// <summary>
        /// Value to reimburse of the report.
        /// </summary>
        [DataMember, Description("Value to reimburse of the report.")]
        public decimal ValueToReimburse { get; set; }

        /// <summary>
        /// Value in user local currency of the report.
        /// </summary>
        [DataMember, Description("Value in user local currency of the report.")]
        public decimal ValueInLocalCurrency { get; set; }

        /// <summary>
        /// Value to reimburse in user local currency of the report.
        /// </summary>
        [DataMember, Description("Value to reimburse in user local currency of the report.")]
        public decimal ValueToReimburseInLocalCurrency { get; set; }

        /// <summary>
        /// Start date of the report. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember, JsonProperty, JsonConverter(typeof(IsoDateTimeConverterFixedFormat)),
         Description("Start date of the report. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// End date of the report. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember, JsonProperty, JsonConverter(typeof(IsoDateTimeConverterFixedFormat)),
         Description("End date of the report. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// User currency of the report.
        /// </summary>
        [DataMember(EmitDefaultValue = false), Description("User currency of the report.")]
        public string UserCurrency { get; set; }

        /// <summary>
        /// User local currency of the report.
        /// </summary>
        [DataMember(EmitDefaultValue = false), Description("User local currency of the report.")]
        public string UserLocalCurrency { get; set; }

        /// <summary>
        /// Auto-generated identifier of the report.
        /// </summary>
        [DataMember, Description("Auto-generated identifier of the report.")]
        public string IdShort { get; set; }

        /// <summary>
        /// Unique current validator identifier of the report.
        /// </summary>
        [DataMember, Description("Unique current validator identifier of the report.")]
        public Guid? CurrentValidator_Id { get; set; }

        /// <summary>
        /// Expense attached file count relevant to the report.
        /// </summary>
        [DataMember, Description("Expense attached file count relevant to the report.")]
        public int InvoiceAttachedFilesCount { get; set; }

        /// <summary>
        /// List of report's tags.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "ReportTags"), Description("List of report's tags.")]
        public List<TagResponse> TagResponses { get; set; }
    }
}
