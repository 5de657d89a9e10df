/*
 * Adds StartTime and EndTime to ContactCompanyInDb, so one object holds the company contact fields
 * and the time span that IWithStartTimeAndEndTime exposes. The constructor sets neither time.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.DB
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ContactCompanyInDbHistory : ContactCompanyInDb, IWithStartTimeAndEndTime
    {
        #region Constructors
        public ContactCompanyInDbHistory()
        {
        }
        #endregion

        #region New members
        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }
        #endregion
    }
}
