using NoteDeFraisPortable.WebService.Api.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// This class is used to import a new Group or update an existing one using the same name
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class GroupInput : IGroupInput
    {
        /// <summary>Name of the group.</summary>
        [DataMember(IsRequired = true)]
        [Description("Name of the group.")]
        public string Name { get; set; }

        /// <summary>Description of the group.</summary>
        [DataMember(IsRequired = false)]
        [Description("Description of the group.")]
        public string Description { get; set; }

        /// <summary>Analytic axis type and its value used when the group is based on analytic axis. It should be null when the group is based on tags.</summary>
        [DataMember(IsRequired = false)]
        [Description("Analytic axis type and its value used when the group is based on analytic axis. It should be null when the group is based on tags.")]
        public string PayIdsStr { get; set; }

        /// <summary>List of tags'names used when the group is based on tags. It should be null when the group is based on analytic axis.</summary>
        [DataMember(IsRequired = false)]
        [Description("List of tags'names used when the group is based on tags. It should be null when the group is based on analytic axis.")]
        public List<string> TagsNames { get; set; }
    }
}
