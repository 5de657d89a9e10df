using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// An event with its free text details and the user who made it.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class EventWithDetails : Event
    {
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Details { get; set; }

        /// <summary>
        /// True when the event was made on behalf of another user.
        /// </summary>
        public bool HasDelegation()
        {
            return OnBehalfOf.HasValue && OnBehalfOf.Value != User_Id;
        }

        /// <summary>
        /// The details of the event, null when it has none.
        /// </summary>
        public EventDetails GetEventDetails()
        {
            return Details == null ? null : new EventDetails { Details = Details };
        }
    }
}
