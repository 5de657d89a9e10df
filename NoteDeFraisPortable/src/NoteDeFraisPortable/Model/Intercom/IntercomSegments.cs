/*
 * Segment list wrapper; new IntercomSegments() picks the parameterless constructor and leaves type
 * null, and only passing an argument, even null, sets type to "segment.list".
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model.Intercom
{
    public class IntercomSegments
    {
        [JsonProperty("type")]
        public string type { get; set; }

        public List<IntercomSegment> segments { get; set; }

        public IntercomSegments()
        {
        }

        public IntercomSegments(List<IntercomSegment> segments = null)
        {
            type = "segment.list";
            this.segments = segments;
        }
    }
}
