/*
 * Holds the identifier and name of the company attached to an external booking.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input.TravelIntegrationsInput
{
    [DataContract(Namespace = "")]
    public class Company
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
