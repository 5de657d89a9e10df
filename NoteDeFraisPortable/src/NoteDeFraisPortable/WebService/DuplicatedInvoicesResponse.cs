/*
 * Returns the invoices flagged as duplicates, keyed by Guid, each with a string value, along with
 * the result code.
 */
using System.Collections.Generic;
using Bratera.Service;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class DuplicatedInvoicesResponse : BaseResponse
    {
        [DataMember]
        public Dictionary<Guid, string> DuplicatedInvoices { get; set; }        

        [JsonConstructor]
        public DuplicatedInvoicesResponse(){}

        /// <summary>
        /// Only the code goes to BaseResponse, so the message keeps whatever that base constructor
        /// sets. The dictionary is stored as given and may be null.
        /// </summary>
        public DuplicatedInvoicesResponse(ResultCodeEnum code, Dictionary<Guid, string> duplicatedInvoices) : base(code)
        {
            DuplicatedInvoices = duplicatedInvoices;
        }
    }
}
