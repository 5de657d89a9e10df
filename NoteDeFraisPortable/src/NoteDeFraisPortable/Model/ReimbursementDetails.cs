/*
 * Lists element ids together with a decimal amount to reimburse in local currency and a Currency
 * string. The constructor stores the caller's list reference, so later changes to that list show
 * in the object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ReimbursementDetails
    {
        [DataMember]
        public List<Guid> ElementIds { get; set; }
        [DataMember]
        public decimal ValueToReimburseInLocalCurrency { get; set; }
        [DataMember]
        public string Currency { get; set; }

        /// <summary>
        /// The empty constructor leaves ElementIds null and the amount at zero.
        /// </summary>
        public ReimbursementDetails() { }
        public ReimbursementDetails(List<Guid> elementIds, decimal valueToReimburseInLocalCurrency, string currency)
        {
            ElementIds = elementIds;
            ValueToReimburseInLocalCurrency = valueToReimburseInLocalCurrency;
            Currency = currency;
        }
    }
}
