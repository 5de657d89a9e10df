/*
 * Extends the mission filter with company and mission identifiers. It forwards the shared criteria
 * to MissionFilters and keeps the two ids in its own data members.
 */
using NoteDeFraisPortable.Model;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MissionFiltersForBackend : MissionFilters
    {
        /// <summary>
        /// missionId goes into the Mission_Id declared here, not into the inherited MissionId,
        /// which this constructor leaves null. The base call passes only the first seven
        /// MissionFilters parameters, so the rest keep their defaults.
        /// </summary>
        public MissionFiltersForBackend
        (
            MissionTypeFilter? missionTypeFilter = null,
            string missionNameSubString = null,
            DateTime? startDate = null,
            DateTime? endDate = null,
            List<MissionState> missionStates = null,
            Guid? companyId = null,
            Guid? userId = null,
            Guid? missionId = null,
            string missionIdShortSubstring = null
        )
            : base(missionTypeFilter, missionNameSubString, startDate, endDate, missionStates, missionIdShortSubstring, userId)
        {
            Company_Id = companyId;
            Mission_Id = missionId;
        }

        [DataMember(IsRequired = false)]
        public Guid? Company_Id { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? Mission_Id { get; set; }
    }
}
