/*
 * Request to create a named budget together with its list of memberships.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace NoteDeFraisPortable.Model.Payment
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BudgetMembershipCreationInput
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<BudgetMembershipInfo> Memberships { get; set; }
    }
}
