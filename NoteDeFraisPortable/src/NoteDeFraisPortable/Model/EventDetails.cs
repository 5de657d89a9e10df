using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The free text details of an event; some events keep a serialized object there.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class EventDetails
    {
        [DataMember]
        public string Details { get; set; }

        /// <summary>
        /// The object serialized (JSON) in the details; default when there are none.
        /// </summary>
        public T GetObjectFromDetails<T>()
        {
            return Details.FromSerializedString<T>();
        }
    }
}
