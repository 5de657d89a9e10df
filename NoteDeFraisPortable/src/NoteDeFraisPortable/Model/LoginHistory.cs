/*
 * LoginHistory is a Login record extended with a start and end time, both serialized with it as
 * data members.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service.Common.Model;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class LoginHistory : Login, IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }
    }
}
