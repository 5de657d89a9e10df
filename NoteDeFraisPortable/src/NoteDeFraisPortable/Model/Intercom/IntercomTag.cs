/*
 * Tag reference made of an id and a name; the name-only constructor leaves id null, and a null
 * name is omitted from JSON.
 */
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model.Intercom
{
    public class IntercomTag
    {
        public IntercomTag()
        {
        }

        public IntercomTag(string id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public IntercomTag(string name)
        {
            this.name = name;
        }

        public string id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string name { get; set; }
    }
}
