/*
 * Links a company identifier to a set of segment names, serialized both as a data contract and as
 * JSON under lower-case keys.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service.Common.Model.Growth.Interfaces;
using Newtonsoft.Json;

namespace Bratera.Service.Common.Model.Growth
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CompanySegment : ISegment
    {
        [DataMember, JsonProperty(PropertyName = "id")]
        public System.Guid Id { get; set; }

        /// <summary>
        /// Data-contract deserialization runs neither constructors nor property initializers, so a
        /// payload without segments would leave the set null; this restores an empty set.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            Segments = Segments ?? new HashSet<string>();
        }

        [DataMember, JsonProperty(PropertyName = "segments")]
        public HashSet<string> Segments { get; set; } = new HashSet<string>();

        public CompanySegment() { }

        /// <summary>
        /// A null or empty segment gives an empty set, never a set holding an empty string.
        /// </summary>
        public CompanySegment(System.Guid companyId, string segment = null)
        {
            Id = companyId;
            Segments = new HashSet<string>();
            if (!string.IsNullOrEmpty(segment))
            {
                Segments.Add(segment);
            }
        }
    }
}
