/*
 * Carries one stored category of a company. It adds to the base category the owning company, two
 * sync version counters, the use type, the accounting accounts, the VAT claim rate and display
 * flags, all serialized as data members.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// A company's category as stored with its sync versions and accounting settings.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CategoryInDb : BaseCategoryInDb, IWithCompanyId
    {
        [DataMember]
        public Guid Company_Id { get; set; }

        [DataMember]
        public long SyncVersion { get; set; }

        [DataMember]
        public long CreationVersion { get; set; }

        [DataMember]
        public CategoryUseType CategoryUseType { get; set; }

        [DataMember]
        public string CostAccount { get; set; }

        [DataMember]
        public string VatAccount { get; set; }

        /// <summary>
        /// Nullable, so an unset rate stays distinct from a zero rate.
        /// </summary>
        [DataMember]
        public decimal? VatClaimRate { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public bool IsSpecial { get; set; }

        [DataMember]
        public string IconName { get; set; }
    }
}
