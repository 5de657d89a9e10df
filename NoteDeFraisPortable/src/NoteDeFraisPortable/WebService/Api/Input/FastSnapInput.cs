using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Class to use for Posting fastsnap requests
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class FastSnapInput
    {
        /// <summary>
        /// The parameterless constructor is kept so the serializer can create the object before it
        /// fills the members.
        /// </summary>
        public FastSnapInput () { }

        /// <summary>
        /// Webhook, DoSplit and ExternalId are optional and default to null, so an omitted value
        /// stays absent rather than becoming false or an empty string.
        /// </summary>
        public FastSnapInput(string fileToSend, string userCountryCode, string userLanguage, string fileType,
            string callerIp, double? gpsLat, double? gpsLong, double? gpsAlt
            , string givenClientName, string givenMerchantName, string webhook = null,
            bool? doSplit = null, string externalId = null)
        {
            // FileToSend holds the file as base64 text, so the payload is about a third larger
            // than the raw file.
            this.FileToSend     = fileToSend;
            this.UserCountryCode= userCountryCode;
            this.UserLanguage   = userLanguage;
            this.FileType       = fileType;
            this.CallerIp       = callerIp;
            this.GpsLat         = gpsLat;
            this.GpsLong        = gpsLong;
            this.GpsAlt         = gpsAlt;
            // The client and merchant names travel on the wire as ClientName and MerchantName, not
            // under these property names.
            this.GivenClientName    = givenClientName;
            this.GivenMerchantName  = givenMerchantName;
            this.Webhook            = webhook;
            this.DoSplit            = doSplit;
            this.ExternalId         = externalId;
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

        /// <summary>webhook url to receive OCR results.</summary>
        [DataMember(IsRequired = false, Name = "Webhook")]
        [Description("Webhook url to receive OCR results.")]
        public string Webhook { get; set; }

        /// <summary>Whether to split a pdf document containing multiple documents into multiple invoices.</summary>
        [DataMember(IsRequired = false, Name = "DoSplit")]
        [Description("Whether to split a pdf document containing multiple documents into multiple invoices.")]
        public bool? DoSplit { get; set; }

        /// <summary>Client's file Identifier will be send back in the response to identify the file.</summary>
        [DataMember(IsRequired = false, Name = "ExternalId")]
        [Description("Client's file Identifier will be send back in the response to identify the file.")]
        public string ExternalId { get; set; }
    }
}
