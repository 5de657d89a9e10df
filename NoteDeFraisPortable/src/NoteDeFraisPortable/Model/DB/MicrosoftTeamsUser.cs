/*
 * Holds one user's Teams connection, keyed by User_Id: the conversation id, the service URL, an
 * API token, and the start and end of the latest connection.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Model.DB
{
    public class MicrosoftTeamsUser : IPersistentObject
    {
        public MicrosoftTeamsUser()
        {
        }

        /// <summary>
        /// lastConnectionEndDateTime defaults to null. IsLoggedIn on
        /// UserAndLoginWithMicrosoftTeamsUser needs that null end time, with the three strings set,
        /// to report the user as logged in.
        /// </summary>
        public MicrosoftTeamsUser(Guid userId, string conversationId, string serviceUrl, string publicApiToken,
            DateTime lastConnectionStartDateTime, DateTime? lastConnectionEndDateTime = null)
        {
            User_Id = userId;
            ConversationId = conversationId;
            ServiceUrl = serviceUrl;
            PublicApiToken = publicApiToken;
            LastConnectionStartDateTime = lastConnectionStartDateTime;
            LastConnectionEndDateTime = lastConnectionEndDateTime;
        }

        [DataMember]
        public Guid User_Id { get; set; }

        [DataMember]
        public string ConversationId { get; set; }

        [DataMember]
        public string ServiceUrl { get; set; }

        [DataMember]
        public string PublicApiToken { get; set; }

        [DataMember]
        public DateTime LastConnectionStartDateTime { get; set; }

        [DataMember]
        public DateTime? LastConnectionEndDateTime { get; set; }
    }
}
