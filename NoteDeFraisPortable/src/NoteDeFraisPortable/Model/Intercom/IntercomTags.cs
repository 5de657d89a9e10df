/*
 * Tag list wrapper; only the list constructor sets type to "tag.list", so a bare new
 * IntercomTags() leaves type null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model.Intercom
{
    public class IntercomTags
    {
        [JsonProperty("type")]
        public string type { get; set; }

        public List<IntercomTag> tags { get; set; }

        public IntercomTags()
        {
        }

        public IntercomTags(List<IntercomTag> tags = null)
        {
            type = "tag.list";
            this.tags = tags;
        }
    }
}
