/*
 * Segment reference with an id, a name and timestamps; the timestamps are held as strings here,
 * not as numbers like those on IntercomUser.
 */
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model.Intercom
{
    public class IntercomSegment
    {
        public string id { get; set; }

        /// <summary>
        /// A null name, created_at or updated_at is left out of the JSON, but id has no such
        /// attribute and follows the serializer's own null setting.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string created_at { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string updated_at { get; set; }

        public IntercomSegment()
        {
        }

        public IntercomSegment(string id, string name, string created_at, string updated_at)
        {
            this.id = id;
            this.name = name;
            this.created_at = created_at;
            this.updated_at = updated_at;
        }
    }
}
