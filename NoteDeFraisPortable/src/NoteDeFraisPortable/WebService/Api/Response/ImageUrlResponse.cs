/*
 * Returns an image's URL, its identifier and a validation code together to an API caller.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ImageUrlResponse
    {
        /// <summary>
        /// The lower-case property names are kept exactly as written, so they are also the member
        /// names in the serialized output.
        /// </summary>
        [DataMember]
        public string imageUrl { get; set; }

        [DataMember]
        public Guid imageId { get; set; }

        [DataMember]
        public string validationCode { get; set; }

        /// <summary>
        /// Marked for Json.NET so that deserialization uses this empty constructor and sets the
        /// properties afterwards.
        /// </summary>
        [JsonConstructor]
        public ImageUrlResponse()
        {
        }

        public ImageUrlResponse(string imageUrl, Guid imageId, string validationCode)
        {
            this.imageUrl = imageUrl;
            this.imageId = imageId;
            this.validationCode = validationCode;
        }

    }
}
