/*
 * Response returning an image's URL, identifier and validation code alongside the result code and
 * message.
 */
using Bratera.Service;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ImageUrlResponse : BaseResponse
    {
        /// <summary>
        /// These property names are lower-case and no DataMember Name is given, so they become the
        /// serialized member names exactly as written, and renaming them changes the wire format.
        /// </summary>
        [DataMember]
        public string imageUrl { get; set; }
        [DataMember]
        public Guid imageId { get; set; }
        [DataMember]
        public string validationCode { get; set; }

        [JsonConstructor]
        public ImageUrlResponse()
        {
        }

        public ImageUrlResponse(ResultCodeEnum code, string message, string imageUrl, Guid imageId, string validationCode) : base(code, message)
        {
            this.imageUrl = imageUrl;
            this.imageId = imageId;
            this.validationCode = validationCode;
        }
    }
}
