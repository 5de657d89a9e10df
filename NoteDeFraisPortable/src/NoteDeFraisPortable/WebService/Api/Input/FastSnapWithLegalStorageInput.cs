using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Class to use for Posting fastsnap requests
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class FastSnapWithLegalStorageInput
    {
        /// <summary>
        /// The parameterless constructor is kept so the serializer can create the object before it
        /// fills the members.
        /// </summary>
        public FastSnapWithLegalStorageInput() { }

        /// <summary>
        /// Unlike DoSplit, DoOcr and DoExpenseChecks are non-nullable and required: they default to
        /// true and false here, but to false when the parameterless constructor is used.
        /// </summary>
        public FastSnapWithLegalStorageInput(string fileToSend, string userCountryCode, 
            string userLanguage, string fileType,
            string callerIp, double? gpsLat, double? gpsLong, double? gpsAlt, 
            string givenClientName, string givenMerchantName, string userId,
            bool doOcr = true, bool doExpenseChecks = false,
            bool? doSplit = null, string ocrWebHook = null, string archivingWebHook = null,
            string expenseChecksWebHook = null, string externalId = null, string webhookTenantId = null)
        {
            // The assignments follow a different order from the parameters; each one is
            // independent, so the order does not matter.
            this.FileToSend = fileToSend;
            this.UserCountryCode = userCountryCode;
            this.UserLanguage = userLanguage;
            this.FileType = fileType;
            this.CallerIp = callerIp;
            this.GpsLat = gpsLat;
            this.GpsLong = gpsLong;
            this.GpsAlt = gpsAlt;
            this.GivenClientName = givenClientName;
            this.GivenMerchantName = givenMerchantName;
            // DoSplit stays null when not given, which is distinct from an explicit false.
            this.DoSplit = doSplit;
            // UserId is required on the wire, yet the constructor accepts null without checking
            // it.
            this.UserId = userId;
            this.DoOcr = doOcr;
            this.DoExpenseChecks = doExpenseChecks;
            // The webhook wire names start in lowercase (ocrWebHook, archivingWebHook,
            // expenseChecksWebHook), while ExternalId and WebhookTenantId keep their property
            // names; clients must send exactly these names.
            this.OcrWebHook = ocrWebHook;
            this.ArchivingWebHook = archivingWebHook;
            this.ExpenseChecksWebHook = expenseChecksWebHook;
            this.ExternalId = externalId;
            this.WebhookTenantId = webhookTenantId;
        }


        /// <summary>The file to send on base64.</summary>
        [DataMember(IsRequired = true)]
        [Description("The file to send on base64.")]
        public string FileToSend { get; set; }

        /// <summary>Country code of the user.</summary>
        [DataMember(IsRequired = false)]
        [Description("Country code of the user.")]
        public string UserCountryCode { get; set; }

        /// <summary>Language of the user.</summary>
        [DataMember(IsRequired = false)]
        [Description("Language of the user.")]
        public string UserLanguage { get; set; }

        /// <summary>Type of the file: jpg, pdf...</summary>
        [DataMember(IsRequired = true)]
        [Description("Type of the file: jpg, pdf...")]
        public string FileType { get; set; }

        /// <summary>Ip of the caller.</summary>
        [DataMember(IsRequired = false)]
        [Description("Ip of the caller.")]
        public string CallerIp { get; set; }

        /// <summary>Latitude Gps coordinates.</summary>
        [DataMember(IsRequired = false)]
        [Description("Latitude Gps coordinates.")]
        public double? GpsLat { get; set; }

        /// <summary>Longitude gps coordinates.</summary>
        [DataMember(IsRequired = false)]
        [Description("Longitude gps coordinates.")]
        public double? GpsLong { get; set; }

        /// <summary>Altitude gps coordinates.</summary>
        [DataMember(IsRequired = false)]
        [Description("Altitude gps coordinates.")]
        public double? GpsAlt { get; set; }

        /// <summary>Name of the client.</summary>
        [DataMember(IsRequired = false, Name = "ClientName")]
        [Description("Name of the client.")]
        public string GivenClientName { get; set; }

        /// <summary>Name of the Merchant.</summary>
        [DataMember(IsRequired = false, Name = "MerchantName")]
        [Description("Name of the Merchant.")]
        public string GivenMerchantName { get; set; }

        /// <summary>Whether to split a pdf document containing multiple documents into multiple invoices.</summary>
        [DataMember(IsRequired = false, Name = "DoSplit")]
        [Description("Whether to split a pdf document containing multiple documents into multiple invoices.")]
        public bool? DoSplit { get; set; }


        /// <summary>the client's user identifier used for archiving the receipts</summary>
        [DataMember(IsRequired = true)]
        [Description("the client's user identifier used for archiving the receipts")]
        public string UserId { get; set; }

        /// <summary>process the receipt using ocr or not</summary>
        [DataMember(IsRequired = true)]
        [Description("process the receipt using ocr or not")]
        public bool DoOcr { get; set; }


        /// <summary>Check if receipt is altered, low quality or not an invoice.</summary>
        [DataMember(IsRequired = true)]
        [Description("Check if receipt is altered, low quality or not an invoice.")]
        public bool DoExpenseChecks { get; set; }

        /// <summary>Webhook url to receive OCR results.</summary>
        [DataMember(IsRequired = false, Name = "ocrWebHook")]
        [Description("Webhook url to receive OCR results.")]
        public string OcrWebHook { get; set; }


        /// <summary>Webhook url to receive signature info of archived file.</summary>
        [DataMember(IsRequired = false, Name = "archivingWebHook")]
        [Description("Webhook url to receive signature info of archived file.")]
        public string ArchivingWebHook { get; set; }

        /// <summary>Webhook url to receive Expense Checks results.</summary>
        [DataMember(IsRequired = false, Name = "expenseChecksWebHook")]
        [Description("Webhook url to receive Expense Checks results.")]
        public string ExpenseChecksWebHook { get; set; }

        /// <summary>Client's file Identifier will be send back in the response to identify the file.</summary>
        [DataMember(IsRequired = false, Name = "ExternalId")]
        [Description("Client's file Identifier will be send back in the response to identify the file.")]
        public string ExternalId { get; set; }

        /// <summary>WebhookTenantId is given by Bratera for authentication purposes</summary>
        [DataMember(IsRequired = false, Name = "WebhookTenantId")]
        [Description("WebhookTenantId is given by Bratera for authentication purposes")]
        public string WebhookTenantId { get; set; }
    }
}
