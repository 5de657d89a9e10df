/*
 * Mission-and-user row extended with the company's name, client code, currency and optional
 * creator id. It has only an empty constructor, so all fields are filled after creation.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MissionsJoinUsersAndCompaniesOutput : MissionsJoinUsersOutput
    {
        [DataMember]
        public string CompanyName { get; set; }
        [DataMember]
        public string ClientCode { get; set; }
        [DataMember]
        public string CompanyCurrency { get; set; }
        [DataMember]
        public Guid? CompanyCreatedBy { get; set; }
        public MissionsJoinUsersAndCompaniesOutput()
        {
        }
    }
}
