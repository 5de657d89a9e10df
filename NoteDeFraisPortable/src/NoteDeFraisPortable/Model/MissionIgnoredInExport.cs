/*
 * Groups the invoices of one mission that were left out of an export. Alongside them it keeps the
 * mission's Guid and short id, owner pay id and full name, a ReasonMessage, and a
 * DeactivateClientNotification flag. One constructor takes values as given. The other copies an
 * instance for a localization context and wraps each invoice in a localized
 * InvoiceIgnoredInExport.
 */
using Bratera.Foundations.DotNetExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]

    public class MissionIgnoredInExport
    {
        [DataMember]
        public string ReasonMessage { get; set; } = null;

        /// <summary>
        /// EmitDefaultValue = false drops this member from output while it is false, so it only
        /// appears when true.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool DeactivateClientNotification { get; set; } = false;

        public MissionIgnoredInExport() { }

        public MissionIgnoredInExport(Guid missionId, IEnumerable<InvoiceIgnoredInExport> invoices, string missionIdShort, string ownerPayId = null, string ownerFullName = null)
        {
            Invoices = invoices;
            MissionId = missionId;
            MissionIdShort = missionIdShort;
            OwnerPayId = ownerPayId;
            OwnerFullName = ownerFullName;
        }

        /// <summary>
        /// A null source yields Guid.Empty and null strings and Invoices instead of throwing.
        /// ReasonMessage and DeactivateClientNotification are not copied, so they stay null and
        /// false.
        /// </summary>
        public MissionIgnoredInExport(MissionIgnoredInExport missionIgnoredInExport, LocContext locContext)
        {
            // Select is lazy: each enumeration builds new InvoiceIgnoredInExport objects and calls
            // GetReasonMessage again, and changes to the source sequence show through.
            Invoices = missionIgnoredInExport?.Invoices?.Select(i => new InvoiceIgnoredInExport(i, locContext));
            MissionId = missionIgnoredInExport?.MissionId ?? Guid.Empty;
            MissionIdShort = missionIgnoredInExport?.MissionIdShort;
            OwnerPayId = missionIgnoredInExport?.OwnerPayId;
            OwnerFullName = missionIgnoredInExport?.OwnerFullName;
        }

        [DataMember]
        public Guid MissionId { get; set; }

        [DataMember]
        public string MissionIdShort { get; set; }

        [DataMember]
        public string OwnerPayId { get; set; }

        [DataMember]
        public string OwnerFullName { get; set; }

        [DataMember]
        public IEnumerable<InvoiceIgnoredInExport> Invoices { get; set; }
    }
}
