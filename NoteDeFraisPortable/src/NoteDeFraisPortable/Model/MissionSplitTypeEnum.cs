/*
 * Serialized choice of when a mission is split: on submit (0) or on presubmit (1).
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum MissionSplitTypeEnum
    {
        [EnumMember]
        SplitOnSubmit,
        [EnumMember]
        SplitOnPresubmit
    }
}
