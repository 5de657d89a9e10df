/*
 * A trip step with a timestamp, an integer offset and map data, serialized as a data contract. The
 * one-argument constructor leaves TripDateTime at DateTime.MinValue and DateTimeOffset at 0.
 */
using System;

using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.PerDiem
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class TripStep 
    {
        [DataMember]
        public DateTime TripDateTime { get; set; }

        [DataMember]
        public int DateTimeOffset { get; set; }

        [DataMember]
        public Bratera.Service.Common.GoogleMapsData GoogleMapsData { get; set; }

        public TripStep()
        {
        }

        public TripStep(Bratera.Service.Common.GoogleMapsData googleMapsData)
        {
            GoogleMapsData = googleMapsData;
        }
    }
}
