/*
 * Carries a notification's title, description, suggestion and NotificationType as a data contract.
 * Only the four-argument constructor exists, so code must supply every value, though nulls are
 * stored as given.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]

    public class NotificationMessage
    {

        public NotificationMessage(string title, string description, string suggestion, NotificationType notificationType)
        {
            Title = title;
            Description = description;
            NotificationType = notificationType;
            Suggestion = suggestion;
        }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Suggestion { get; set; }

        [DataMember]
        public NotificationType NotificationType { get; set; }
    }

}
