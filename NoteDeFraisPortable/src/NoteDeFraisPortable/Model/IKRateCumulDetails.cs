/*
 * Pairs a rate set reference with the distance accumulated under it.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    public class IKRateCumulDetails
    {
        [DataMember]
        public string IkrateRef { get; set; }

        [DataMember] public decimal CumulatedDistance { get; set; }
    }
}
