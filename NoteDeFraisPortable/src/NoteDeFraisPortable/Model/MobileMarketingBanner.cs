/*
 * Data contract for a marketing banner: title, description, button title and redirection link. It
 * is built empty or from all four strings.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]

    public class MobileMarketingBanner
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string ButtonTitle { get; set; }

        [DataMember]
        public string RedirectionLink { get; set; }

        public MobileMarketingBanner() { }

        /// <summary>
        /// Stores the four strings as given; none are checked, so nulls pass through to the
        /// serialized contract.
        /// </summary>
        public MobileMarketingBanner(string title, string description, string buttonTitle, string redirectionLink)
        {
            Title = title;
            Description = description;
            ButtonTitle = buttonTitle;
            RedirectionLink = redirectionLink;
        }
    }
}
