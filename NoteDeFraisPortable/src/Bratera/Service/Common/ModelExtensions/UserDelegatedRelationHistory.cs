/*
 * Extends UserDelegatedRelation with StartTime and EndTime, so the relation can be used wherever
 * IWithStartTimeAndEndTime is expected. Both times are serialized as data members.
 */
using System;
using System.Runtime.Serialization;

using Bratera.Helpers;
using Bratera.Service.Common.Model;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.Integrations.Imports;
using NoteDeFraisPortable.WebService;
using NoteDeFraisPortable.WebService.Api.Interfaces;

using Bratera.Service.Common.Model.Mileages;

namespace Bratera.Service.Common.ModelExtensions
{
    /// <summary>
    /// Uses the same data-contract namespace as the other models here; changing it changes the
    /// serialized names.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserDelegatedRelationHistory : UserDelegatedRelation, IWithStartTimeAndEndTime
    {
        /// <summary>
        /// DateTime is not nullable, so an unset time reads as default(DateTime) rather than null.
        /// </summary>
        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }
    }
}
