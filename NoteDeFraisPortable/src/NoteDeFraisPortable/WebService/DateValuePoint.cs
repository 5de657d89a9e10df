/*
 * Adds an optional date to the ValuePoint base, for points that are keyed by date.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class DateValuePoint : ValuePoint
    {
        [DataMember]
        public DateTime? Date { get; set; }

        public DateValuePoint(DateTime? date)
        {
            Date = date;
        }

        /// <summary>
        /// Leaves Date null, which the deserializer relies on before setting it.
        /// </summary>
        public DateValuePoint()
        {
        }
    }
}
