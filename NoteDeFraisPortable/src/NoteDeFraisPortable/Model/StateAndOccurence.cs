/*
 * Pairs a MissionState with an integer count as a data contract. The empty constructor leaves
 * State at the enum default and Occurence at zero until a serializer or caller assigns them.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class StateAndOccurence
    {
        [DataMember]
        public MissionState State { get; set; }

        [DataMember]
        public int Occurence { get; set; }

        public StateAndOccurence()
        {
        }

        public StateAndOccurence(MissionState state, int occurence)
        {
            State = state;
            Occurence = occurence;
        }

    }

}
