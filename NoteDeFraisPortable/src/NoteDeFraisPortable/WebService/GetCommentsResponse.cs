/*
 * Response wrapping a list of Comment objects with the usual result code and message. The list is
 * null when the constructor is not given one, and Json.NET uses the empty constructor.
 */
using Bratera.Service;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class GetCommentsResponse : BaseResponse
    {
        [DataMember]
        public List<Comment> Comments { get; set; }

        [JsonConstructor]
        public GetCommentsResponse()
        {

        }

        public GetCommentsResponse(ResultCodeEnum code, string message, List<Comment> comments = null) : base(code, message)
        {
            Comments = comments;
        }
    }
}
