/*
 * Response that carries a partner user along with the BaseResponse code and message. Because its
 * JsonConstructor is private, only Json.NET reaches the parameterless path.
 */
using System.Runtime.Serialization;
using Bratera.Service;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdatePartnerUserStateResponse : BaseResponse
    {
        [DataMember]
        public PartnerUser PartnerUser { get; set; }

        [JsonConstructor]
        private UpdatePartnerUserStateResponse() : base()
        {
        }

        /// <summary>
        /// The only public way to build one; the partner user defaults to null.
        /// </summary>
        public UpdatePartnerUserStateResponse(ResultCodeEnum code, string message, PartnerUser partnerUser = null) : base(code, message)
        {
            PartnerUser = partnerUser;
        }
    }
}
