/*
 * Signals the result of an attached-file deletion with only the code and message held by
 * BaseResponse.
 */
using System.Runtime.Serialization;
using Bratera.Service;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService
{
    [DataContract (Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class DeleteAttachedFileResponse : BaseResponse
    {
        /// <summary>
        /// Used by deserializers; code and message keep the defaults of BaseResponse.
        /// </summary>
        public DeleteAttachedFileResponse(){}

        public DeleteAttachedFileResponse(ResultCodeEnum code, string message) : base(code, message) { }
    }
}
