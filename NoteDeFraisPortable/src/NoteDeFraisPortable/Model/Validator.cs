using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// An approver of an element (project, user ...): who approves, from which amount, who comes next,
    /// when the step is skipped and which rules are assigned.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Validator : IWithId
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid Validator_Id { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? NextValidator_Id { get; set; }

        [DataMember]
        public decimal MinimumAmount { get; set; }

        [DataMember]
        public ElementType ElementType { get; set; }

        [DataMember]
        public Guid Element_Id { get; set; }

        [DataMember]
        public ValidatorSkipConditions SkipConditions { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<Guid> RulesIdsToAssign { get; set; }
    }
}
