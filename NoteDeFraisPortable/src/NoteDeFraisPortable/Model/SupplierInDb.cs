using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// A stored supplier; an expense points at it through Supplier_Id.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SupplierInDb : IWithId, IPersistentObject
    {
        [DataMember]
        public Guid Id { get; set; }
    }
}
