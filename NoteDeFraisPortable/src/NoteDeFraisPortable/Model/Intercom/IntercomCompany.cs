/*
 * A company record read from and written to JSON, with fixed fields, free-form custom attributes,
 * and attached tags and segments. Null properties are left out when serializing. The tags and
 * segments lists are never written, so they only arrive through deserialization or the
 * constructor.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model.Intercom.Core;

namespace NoteDeFraisPortable.Model.Intercom
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class IntercomCompany : Core.Model, IWithCustomAttributes
    {
        public string company_id { get; set; }

        public string name { get; set; }

        public int? size { get; set; }

        public string website { get; set; }

        public string industry { get; set; }

        public int? user_count { get; set; }

        public long? remote_created_at { get; set; }

        public Dictionary<string, object> custom_attributes { get; set; }

        [JsonConverter(typeof(ListJsonConverter))]
        public List<IntercomTag> tags { get; set; }

        [JsonConverter(typeof(ListJsonConverter))]
        public List<IntercomSegment> segments { get; set; }

        public decimal? monthly_spend { get; set; }

        public IntercomCompany() { }

        public IntercomCompany(string id, string name, string company_id, int? size,
            string website, string industry, Dictionary<string, object> custom_attributes = null,
            List<IntercomTag> tags = null, List<IntercomSegment> segments = null)
        {
            // id lives on the Core.Model base. user_count, remote_created_at and monthly_spend are
            // not constructor parameters, so they stay null.
            base.id = id;
            this.tags = tags;
            this.segments = segments;
            this.company_id = company_id;
            this.name = name;
            this.size = size;
            this.website = website;
            this.industry = industry;
            this.custom_attributes = custom_attributes;
        }

        public object GetObjectFromCustomAttribute(string key)
        {
            // Returns null when there is no dictionary, when the key is missing, or when the
            // stored value is itself null, and callers cannot tell these cases apart. A null key
            // throws from the dictionary lookup when the dictionary exists.
            if (null == this.custom_attributes || true != this.custom_attributes.TryGetValue(key, out var value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Newtonsoft calls ShouldSerialize&lt;Property&gt; before writing a property, so returning
        /// false keeps tags, and segments below, out of every output.
        /// </summary>
        public bool ShouldSerializetags()
        {
            return false;
        }

        public bool ShouldSerializesegments()
        {
            return false;
        }
    }
}
