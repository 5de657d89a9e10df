/*
 * Social profile entry with an id, name, username and url; the four-argument constructor copies
 * each value, and the parameterless one leaves all four null.
 */
namespace NoteDeFraisPortable.Model.Intercom
{
    public class SocialProfile
    {
        public string id { get; set; }

        public string name { get; set; }

        public string username { get; set; }

        public string url { get; set; }

        public SocialProfile()
        {
        }

        public SocialProfile(string id, string name, string username, string url)
        {
            this.id = id;
            this.name = name;
            this.username = username;
            this.url = url;
        }
    }
}
