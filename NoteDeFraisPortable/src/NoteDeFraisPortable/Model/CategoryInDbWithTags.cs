using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Category together with its tags, returned as one object.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CategoryInDbWithTags : CategoryInDb
    {
        [DataMember]
        public List<Tag> Tags { get; set; }
    }
}
