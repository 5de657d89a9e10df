/*
 * Adds a serialized Name to ValuePoint, with an empty constructor for deserializers and one that
 * sets only the name.
 */
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class NameValuePoint : ValuePoint
    {
        [DataMember]
        public string Name { get; set; }

        public NameValuePoint(string name)
        {
            this.Name = name;
        }

        public NameValuePoint()
        {
        }
    }
}
