using NoteDeFraisPortable.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// This class is used to assign or unssign existing groups for existing elements
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class GroupsToAssignOrUnassignInput
    {
        /// <summary>List of existing groups' names to assign.</summary>
        [DataMember(IsRequired = false)]
        [Description("List of existing groups' names to assign.")]
        public List<string> ExistingGroupsToAssign { get; set; }

        /// <summary>List of existing groups' names to unassign.</summary>
        [DataMember(IsRequired = false)]
        [Description("List of existing groups' names to unassign.")]
        public List<string> ExistingGroupsToUnassign { get; set; }

        /// <summary>List of unique identifiers of elements that will be assigned to the groups.</summary>
        [DataMember(IsRequired = true)]
        [Description("List of unique identifiers of elements that will be assigned to the groups.")]
        public List<Guid> ElementsToGroup { get; set; }

        /// <summary>Enum attribute which is the type of the elements that will be assigned to the groups.</summary>
        [DataMember(IsRequired = true)]
        [Description("Enum attribute which is the type of the elements that will be assigned to the groups : ")]
        public EntityTypeEnum ElementsType { get; set; }
    }
}
