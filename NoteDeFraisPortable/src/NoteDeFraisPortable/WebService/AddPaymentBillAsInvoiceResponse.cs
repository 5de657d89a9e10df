/*
 * Carries the result of adding a payment bill as an invoice: the base response's code and message,
 * plus the new invoice's identifier, which stays null when none is supplied.
 */
using System;
using System.Runtime.Serialization;
using Bratera.CompanyInfoProviders.Dto;
using Bratera.Service;
using Bratera.Service.Common;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddPaymentBillAsInvoiceResponse : BaseResponse
    {
        public AddPaymentBillAsInvoiceResponse(
            ResultCodeEnum code, string message, Guid? invoiceId = null) :
            base(code, message)
        {
            InvoiceId = invoiceId;
        }

        [DataMember]
        public Guid? InvoiceId { get; set; }
    }
}
