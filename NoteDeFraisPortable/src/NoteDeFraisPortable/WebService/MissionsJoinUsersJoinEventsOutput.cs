/*
 * Mission-and-user row extended with one event: its id, the id and type of the element it
 * concerns, the event type, and the manager's name, mail, alias, test flag and language.
 */
using NoteDeFraisPortable.Model;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MissionsJoinUsersJoinEventsOutput : MissionsJoinUsersOutput
    {
        [DataMember]
        public Guid Event_Id { get; set; }
        [DataMember]
        public Guid Element_Id { get; set; }
        [DataMember]
        public ElementType ElementType { get; set; }
        [DataMember]
        public EventType EventType { get; set; }
        [DataMember]
        public string ManagerFirstName { get; set; }
        [DataMember]
        public string ManagerLastName { get; set; }
        [DataMember]
        public string ManagerMail { get; set; }
        [DataMember]
        public string ManagerMailAlias { get; set; }
        [DataMember]
        public bool ManagerIsTest { get; set; }
        [DataMember]
        public string ManagerLanguage { get; set; }
        /// <summary>
        /// Makes Json.NET write the computed name even when serializer settings drop default
        /// values. It has no DataMember, so it stays out of data-contract output.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string ManagerFullName
        {
            get
            {
                // The names are joined with a space only when both are non-null, so "A" and "B"
                // give "A B", and an empty first name gives " B". If either name is null, the full
                // name is derived from ManagerMail instead.
                if (ManagerFirstName == null || ManagerLastName == null)
                    return UserAndLogin.GetFullNameFromEmail(ManagerMail);
                else
                    return ManagerFirstName + " " + ManagerLastName;
            }
        }

        public MissionsJoinUsersJoinEventsOutput()
        {
        }
    }
}
