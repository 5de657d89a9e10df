/*
 * Pairs a title with a dictionary mapping each MissionStateForDashboardPartner to an occurrence
 * count, serialized as a data contract. The constructor keeps the caller's dictionary reference,
 * so later edits to it show here; there is no parameterless constructor.
 */
using Bratera.Service;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MissionStatesForDashboardPartner
    {
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public Dictionary<MissionStateForDashboardPartner, int> MissionStateAndOccurence { get; set; }

        public MissionStatesForDashboardPartner(string title, Dictionary<MissionStateForDashboardPartner, int> missionStateAndOccurence)
        {
            Title = title;
            MissionStateAndOccurence = missionStateAndOccurence;
        }
    }
}
