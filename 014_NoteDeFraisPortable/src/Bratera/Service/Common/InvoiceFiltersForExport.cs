using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using System;

namespace Bratera.Service.Common
{
    /// <summary>
    /// Export variant of the invoice filters that adds mission-level criteria on top of the invoice
    /// ones.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class InvoiceFiltersForExport : InvoiceFilters
    {
        [DataMember(IsRequired = false)]
        public List<Guid> UserIds { get; set; }

        [DataMember(IsRequired = false)]
        public List<Guid> MissionIds { get; set; }

        [DataMember(IsRequired = false)]
        public string MissionNameSubString { get; set; }

        [DataMember(IsRequired = false)]
        public string MissionIdShortSubstring { get; set; }

        [DataMember(IsRequired = false)]
        public List<MissionState> MissionStates { get; set; }
        [DataMember(IsRequired = false)]
        public string PayId2 { get; set; }
        [DataMember(IsRequired = false)]
        public string AccountingPeriod { get; set; }

        /// <summary>
        /// Same rules as the base method, with PayId2 added as another owner criterion that forces
        /// the users join.
        /// </summary>
        public override bool NeedsUsersJoin(UserFunction? userFunction)
        {
            if (userFunction == UserFunction.Manager)
            {
                return true;
            }
            else if (!string.IsNullOrEmpty(LuceneQuery) && (LuceneQuery.Contains("UsersTable") || LuceneQuery.Contains("LoginsTable")))
            {
                return true;
            }
            else if (!string.IsNullOrWhiteSpace(OwnerMail)
                || !string.IsNullOrWhiteSpace(OwnerPayId)
                || !string.IsNullOrWhiteSpace(OwnerPayId2)
                || !string.IsNullOrWhiteSpace(OwnerPayId3)
                || !string.IsNullOrWhiteSpace(OwnerPayId4)
                || !string.IsNullOrWhiteSpace(OwnerPayId5)
                || !string.IsNullOrWhiteSpace(OwnerPayId6)
                || !string.IsNullOrWhiteSpace(PayId2))
            {
                return true;
            }
            return false;
        }
    }
}
