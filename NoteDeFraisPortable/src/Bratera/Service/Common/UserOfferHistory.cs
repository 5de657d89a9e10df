/*
 * Extends UserOffer with StartTime and EndTime for IWithStartTimeAndEndTime; Id generation comes
 * from the UserOffer constructor.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserOfferHistory: UserOffer , IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }
        [DataMember]
        public DateTime EndTime { get; set; }
    }
}
