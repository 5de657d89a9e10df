using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Class use for the list of subscribed emails
    /// </summary>
    public class EmailsSubscription
    {
        /// <summary>
        /// Email to add to the subscription list
        /// </summary>
        [DataMember]
        public string Mail { get; set; }

        /// <summary>
        /// Additionnal data on the mail
        /// </summary>
        [DataMember]
        public Dictionary<string, string> CustomAttributs { get; set; }
    }
}
