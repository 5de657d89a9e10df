/*
 * A user or contact record mapped to and from JSON, holding identity and contact fields,
 * timestamps, custom attributes, and attached social profiles, tags, companies and segments. Null
 * properties are omitted when serializing. The ShouldSerialize methods keep tags, segments and
 * social_profiles out of every output, so those three are only ever read from JSON, while
 * companies is still written.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model.Intercom
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class IntercomUser : Core.Model, IWithCustomAttributes
    {
        public string user_id { get; set; }

        public string email { get; set; }

        public string phone { get; set; }

        public string name { get; set; }

        public long? created_at { get; set; }

        public Dictionary<string, object> custom_attributes { get; set; }

        [JsonConverter(typeof(ListJsonConverter))]
        public List<SocialProfile> social_profiles { get; set; }

        [JsonConverter(typeof(ListJsonConverter))]
        public List<IntercomTag> tags { get; set; }

        [JsonConverter(typeof(ListJsonConverter))]
        public List<IntercomCompany> companies { get; set; }

        [JsonConverter(typeof(ListJsonConverter))]
        public List<IntercomSegment> segments { get; set; }

        public string last_seen_ip { get; set; }

        public bool? unsubscribed_from_emails { get; set; }

        public long? last_request_at { get; set; }

        public long? signed_up_at { get; set; }

        public bool? new_session { get; set; }

        public string last_seen_user_agent { get; set; }

        public IntercomUser()
        {
        }

        public IntercomUser(string id, string user_id, string email, string phone, 
            string name = null, long? created_at = null, Dictionary<string, object> custom_attributes = null, 
            List<SocialProfile> social_profiles = null, List<IntercomTag> tags = null, List<IntercomSegment> segments = null, 
            List<IntercomCompany> companies = null)
        {
            // Only id, user_id, email and phone have no default; the other parameters default to
            // null. The lists are stored as the given references, not copied. last_seen_ip,
            // unsubscribed_from_emails, last_request_at, signed_up_at, new_session and
            // last_seen_user_agent are not parameters and stay null.
            base.id = id;
            this.user_id = user_id;
            this.email = email;
            this.phone = phone;
            this.name = name;
            this.created_at = created_at;
            this.custom_attributes = custom_attributes;
            this.social_profiles = social_profiles;
            this.tags = tags;
            this.companies = companies;
            this.segments = segments;
        }

        public object GetObjectFromCustomAttribute(string key)
        {
            // This is the same lookup as on IntercomCompany: it gives null for a missing
            // dictionary, a missing key or a stored null, and it throws for a null key.
            if (null == custom_attributes || true != custom_attributes.TryGetValue(key, out var value))
            {
                return null;
            }

            return value;
        }

        public bool ShouldSerializetags()
        {
            return false;
        }

        public bool ShouldSerializesegments()
        {
            return false;
        }

        /// <summary>
        /// Returning false here, as in the two methods above, means Newtonsoft never writes
        /// social_profiles.
        /// </summary>
        public bool ShouldSerializesocial_profiles()
        {
            return false;
        }
    }
}
