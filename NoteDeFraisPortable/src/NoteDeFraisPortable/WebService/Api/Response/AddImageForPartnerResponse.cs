/*
 * Response for adding a partner image: the base code and message plus a nullable invoice
 * identifier, which is serialized even when null.
 */
using Bratera.Service;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    [DataContract(
     Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddImageForPartnerResponse : BaseResponse
    {
        [DataMember]
    public Guid? InvoiceId {get; set; }

    public AddImageForPartnerResponse(ResultCodeEnum code, string message, Guid? invoiceId) : base(code, message)
    {
        InvoiceId = invoiceId;
    }

}
}
