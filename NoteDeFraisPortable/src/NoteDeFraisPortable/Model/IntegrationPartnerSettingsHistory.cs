/*
 * Partner integration record extended with StartTime and EndTime, so each stored row carries the
 * time range that IWithStartTimeAndEndTime expects.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class IntegrationPartnerSettingsHistory : IntegrationPartnerSettings, IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }
    }
}
