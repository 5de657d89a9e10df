/*
 * Adds StartTime, EndTime and LastChangedBy to ContactInDb, so one object holds a contact's fields
 * together with a time span and a LastChangedBy string. The constructor leaves all three at their
 * defaults.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.DB
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ContactInDbHistory : ContactInDb, IWithStartTimeAndEndTime
    {
        #region Constructors
        public ContactInDbHistory()
        {
        }
        #endregion

        #region New members
        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }

        [DataMember]
        public string LastChangedBy { get; set; }
        #endregion
    }
}
