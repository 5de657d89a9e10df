/*
 * Records which segments a user belongs to and the sources that placed the user there, both as
 * string sets tied to the user id.
 */
using Bratera.Service.Common.Model.Growth.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Growth
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserSegment : ISegment
    {
        [DataMember]
        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Restores empty sets when deserialization leaves them null, so Add and SetEquals
            // never meet null.
            Segments = Segments ?? new HashSet<string>();
            Sources = Sources ?? new HashSet<string>();
        }

        [DataMember]
        [JsonProperty(PropertyName = "segments")]
        public HashSet<string> Segments { get; set; } = new HashSet<string>();

        [DataMember]
        [JsonProperty(PropertyName = "sources")]
        public HashSet<string> Sources { get; set; } = new HashSet<string>();

        public UserSegment() { }

        public UserSegment(Guid userId, string segment = null, string source = null)
        {
            Id = userId;
            Segments = new HashSet<string>();
            // A null or empty segment or source is skipped, so UserSegment(id) starts with both
            // sets empty.
            if (!String.IsNullOrEmpty(segment))
            {
                Segments.Add(segment);
            }
            if (!String.IsNullOrEmpty(source))
            {
                Sources.Add(source);
            }
        }

        /// <summary>
        /// Equality needs the same runtime type, the same Id and the same segment set, regardless
        /// of order. Sources are ignored, so two records that differ only in source compare equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if ((obj == null) || GetType() != obj.GetType())
            {
                return false;
            }

            var candu = (UserSegment) obj;
            if (Id != candu.Id ||
                !Segments.SetEquals(candu.Segments))
            {
                return false;
            }

            return true;
        }
    }
}
