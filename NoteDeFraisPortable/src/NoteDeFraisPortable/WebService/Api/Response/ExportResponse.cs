/*
 * Carries the location, extension and name of a file produced by an export, for return to an API
 * caller.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExportResponse
    {
        [DataMember]
        [Description("The url of the exported file.")]
        public string FileUrl { get; set; }

        [DataMember]
        [Description("The extension of the exported file.")]
        public string FileExtension { get; set; }

        [DataMember]
        [Description("The name of the exported file.")]
        public string FileName { get; set; }

        /// <summary>
        /// Marked for Json.NET so that deserialization builds an empty object and then fills the
        /// properties, instead of picking the three-argument constructor.
        /// </summary>
        [JsonConstructor]
        public ExportResponse()
        {
        }

        /// <summary>
        /// Copies the three values as given, with no checks for null or empty strings.
        /// </summary>
        public ExportResponse(string fileUrl, string fileExtension, string fileName)
        {
            FileUrl = fileUrl;
            FileExtension = fileExtension;
            FileName = fileName;
        }
    }
}
