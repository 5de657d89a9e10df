/*
 * One budget membership, identified by element type and element id.
 */
using System;
using System.Runtime.Serialization;


namespace NoteDeFraisPortable.Model.Payment
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BudgetMembershipInfo
    {
        [DataMember]
        public ElementType ElementType { get; set; }

        [DataMember]
        public Guid Element_Id { get; set; }
    }
}
