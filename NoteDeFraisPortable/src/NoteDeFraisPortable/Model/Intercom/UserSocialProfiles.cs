/*
 * List wrapper for social profiles; unlike the tag and segment wrappers, the caller passes the
 * type in, and the parameterless constructor leaves both fields null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model.Intercom
{
    public class UserSocialProfiles
    {
        [JsonProperty("type")]
        public string type { get; set; }

        public List<SocialProfile> social_profiles { get; set; }

        public UserSocialProfiles()
        {
        }

        public UserSocialProfiles(string type, List<SocialProfile> social_profiles = null)
        {
            this.type = type;
            this.social_profiles = social_profiles;
        }
    }
}
