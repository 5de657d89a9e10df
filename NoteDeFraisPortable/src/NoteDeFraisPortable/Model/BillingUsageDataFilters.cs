/*
 * Holds a nullable contract id and an optional contract option as read-only, serializable values.
 */
using Bratera.Service.Common;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model {
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BillingUsageDataFilters {
        /// <summary>
        /// The contract id must be passed explicitly, though it may be null. The billing option
        /// defaults to null.
        /// </summary>
        public BillingUsageDataFilters(Guid? contractId, ContractOptionType? billingOption = null) {
            ContractId = contractId;
            BillingOption = billingOption;
        }
        [DataMember]
        public Guid? ContractId { get; }
        [DataMember]
        public ContractOptionType? BillingOption { get; }
    }
}
