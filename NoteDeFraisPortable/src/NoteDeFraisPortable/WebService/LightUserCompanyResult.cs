/*
 * Light serializable record of a user's id, name and mail address. It has only an empty
 * constructor, so every field is set after creation.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class LightUserCompanyResult
    {
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public String Name { get; set; }
        [DataMember]
        public String Mail { get; set; }
        public LightUserCompanyResult()
        {
        }       
    }
}
