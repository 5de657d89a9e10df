/*
 * Records, for one request type, how many attempts were made and when the last occurred; all three
 * are data-contract members.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class RequestChecks
    {
        [DataMember]
        public RequestType RequestType { get; set; }

        [DataMember]
        public int NumberOfAttempts { get; set; }

        [DataMember]
        public System.DateTime LastAttemptDate { get; set; }
    }
}
