/*
 * Describes a person attached to an external booking, used both for the booker and for the
 * traveler, with identifiers, names and email as plain serialized strings.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input.TravelIntegrationsInput
{
    [DataContract(Namespace = "")]
    public class Person
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string UniqueId { get; set; }
    }
}
