/*
 * Carries optional supplier filter values: an Id, a SupplierState, and three substrings for name,
 * collective account and cost account. Only Id can be set through the constructor, so the rest are
 * assigned afterwards. IsRequired = false lets a serialized form leave any of them out.
 */
using Bratera.Service.Common;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.DB
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SupplierFilters
    {
        #region Constructors
        public SupplierFilters(Guid? id = null)
        {
            Id = id;
        }
        #endregion Constructors

        #region Properties
        [DataMember(IsRequired = false)]
        public Guid? Id { get; set; }
        [DataMember(IsRequired = false)]
        public SupplierState? State { get; set; }
        [DataMember(IsRequired = false)]
        public string NameSubString { get; set; }
        [DataMember(IsRequired = false)]
        public string SupplierCollectiveAccountSubString { get; set; }
        [DataMember(IsRequired = false)]
        public string CostAccountSubString { get; set; }
        #endregion Properties
    }
}
