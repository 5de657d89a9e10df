/*
 * Response that carries a VAT validation state with the BaseResponse code and message.
 */
using Bratera.Service;
using NoteDeFraisPortable.Model;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VatValidationResponse : BaseResponse
    {
        [DataMember]
        public ValidationResultState VatValidationState { get; private set; }

        public VatValidationResponse(ValidationResultState vatValidationState, ResultCodeEnum code, string message) : base(code, message)
        {
            VatValidationState = vatValidationState;
        }

        public VatValidationResponse() { }
    }
}
