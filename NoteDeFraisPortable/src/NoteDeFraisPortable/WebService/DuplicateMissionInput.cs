/*
 * Request payload pairing a mission id with a mission name. Json.NET builds it through the marked
 * parameterless constructor and then fills both data members from the payload.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class DuplicateMissionInput
    {
        [JsonConstructor]
        public DuplicateMissionInput()
        {
        }

        public DuplicateMissionInput(Guid missionId, string name)
        {
            MissionId = missionId;
            MissionName = name;
        }

        [DataMember]
        public Guid MissionId { get; set; }
        [DataMember]
        public string MissionName { get; set; }
    }
}
