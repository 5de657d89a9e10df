/*
 * Carries optional criteria for querying company orders: a company id, a list of order states, a
 * mail substring, an external order id and an order source. Unlike the bill filters it has no date
 * base, and it applies no defaults, so every omitted criterion stays null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CompanyOrderFilters
    {
        /// <summary>
        /// OrdersStates is stored as given, with no fallback list, so leaving it out keeps it null.
        /// </summary>
        public CompanyOrderFilters(
            Guid? companyId = null,
            List<CompanyOrderStatus> ordersStates = null,
            string companyMailSubstring = null,
            string externalOrderId = null,
            CompanyOrderSource? orderSource = null)
        {
            Company_Id = companyId;
            OrdersStates = ordersStates;
            CompanyMailSubstring = companyMailSubstring;
            ExternalOrderId = externalOrderId;
            OrderSource = orderSource;
        }

        [DataMember(IsRequired = false)]
        public Guid? Company_Id { get; set; }

        [DataMember(IsRequired = false)]
        public List<CompanyOrderStatus> OrdersStates { get; set; }

        [DataMember(IsRequired = false)]
        public string CompanyMailSubstring { get; set; }

        [DataMember(IsRequired = false)]
        public string ExternalOrderId { get; set; }

        /// <summary>
        /// Nullable enum that stays null when orderSource is omitted.
        /// </summary>
        [DataMember(IsRequired = false)]
        public CompanyOrderSource? OrderSource { get; set; }
    }
}
