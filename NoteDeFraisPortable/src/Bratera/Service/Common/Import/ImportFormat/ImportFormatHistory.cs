/*
 * Travel import format extended with a start and end time, keeping the same serialized members
 * plus the two timestamps.
 */
using NoteDeFraisPortable.Model;
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Import.ImportFormat
{
    [DataContract(Namespace = Constants.GarvoDexDataNamespace)]
    public class ImportFormatHistory : ImportTravelFormat, IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }
    }
}
