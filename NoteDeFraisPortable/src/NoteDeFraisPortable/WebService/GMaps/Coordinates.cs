/*
 * Holds a latitude and longitude as doubles for data-contract serialization, with no range checks
 * on either value.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService.GMaps
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Coordinates
    {
        [DataMember]
        public double Latitude
        {
            get;
            set;
        }

        [DataMember]
        public double Longitude
        {
            get;
            set;
        }
    }
}
