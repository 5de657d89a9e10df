/*
 * Builds a response describing one event: when it happened, its type, the user behind it, and the
 * element's earlier state as a value of type T. The ExtendedEvent constructor copies these fields,
 * HTML-sanitizes the user's names, and tries to rebuild the old element from the JSON in Details.
 * Absent or unparsable details leave that element at default(T).
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// T is the type the old element version is read into.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class EventResponse<T>
    {
        /// <summary>
        ///     Date of the event. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember]
        [JsonProperty]
        [JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Date of the event. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime EventDate { get; set; }

        /// <summary>
        ///     Type of the event :
        /// </summary>
        [DataMember] [Description("Type of the event : ")]
        public EventType EventType { get; set; }

        /// <summary>
        ///     Unique identifier of the user.
        /// </summary>
        [DataMember] [Description("Unique identifier of the user.")]
        public Guid UserId { get; set; }

        /// <summary>
        ///     Last name of the user.
        /// </summary>
        [DataMember] [Description("Last name of the user.")]
        public string UserLastName { get; set; }

        /// <summary>
        ///     First name of the user.
        /// </summary>
        [DataMember] [Description("First name of the user.")]
        public string UserFirstName { get; set; }

        /// <summary>
        ///     Mail of the user.
        /// </summary>
        [DataMember] [Description("Mail of the user.")]
        public string UserMail { get; set; }

        /// <summary>
        ///     Description of the event.
        /// </summary>
        [DataMember] [Description("Description of the event.")]
        public string Description { get; set; }

        /// <summary>
        ///     Old version of the element.
        /// </summary>
        [DataMember] [Description("Old version of the element.")]
        public T ElementOldVersion { get; set; }

        /// <summary>
        /// Marked so Json.NET builds instances through this empty constructor and then fills each
        /// property through its setter.
        /// </summary>
        [JsonConstructor]
        public EventResponse()
        {
        }

        /// <summary>
        /// Stores every value as given; unlike the ExtendedEvent path, names are not sanitized and
        /// the old version is not parsed.
        /// </summary>
        public EventResponse(DateTime eventDate, EventType eventType, Guid userId, string userLastName, string userFirstName, string userMail, string description, T elementOldValue)
        {
            EventDate = eventDate;
            EventType = eventType;
            UserId = userId;
            UserLastName = userLastName;
            UserFirstName = userFirstName;
            UserMail = userMail;
            Description = description;
            ElementOldVersion = elementOldValue;
        }

        public EventResponse(ExtendedEvent extendedEvent)
        {
            EventDate = extendedEvent.EventDate;
            EventType = extendedEvent.EventType;
            // Reads extendedEvent.User directly, so both extendedEvent and its User must be
            // non-null or this constructor throws.
            UserId = extendedEvent.User.Id;
            // Only the first and last names are sanitized here; the mail and description are
            // copied unchanged.
            UserLastName = SanitizationHelpers.SanitizeHtmlInput(extendedEvent.User.LastName);
            UserFirstName = SanitizationHelpers.SanitizeHtmlInput(extendedEvent.User.FirstName);
            UserMail = extendedEvent.User.Mail;
            Description = extendedEvent.Description;

            // With blank details the old version is never set and stays default(T).
            if (!string.IsNullOrWhiteSpace(extendedEvent.Details))
            {
                try
                {
                    // Details are parsed as JSON into T, so the stored text must match the shape
                    // of T.
                    ElementOldVersion = SerializationHelpers.FromSerializedString<T>(extendedEvent.Details,
                        SerializationType.Json);
                }
                catch (Exception)
                {
                    // Any parse failure is swallowed and gives the same result as blank details.
                    ElementOldVersion = default(T);
                }
            }
        }
    }
}
