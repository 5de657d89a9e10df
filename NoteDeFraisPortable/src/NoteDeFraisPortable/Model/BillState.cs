/*
 * Lists bill states with explicit values from Draft at 0 to Correction at 5, so reordering members
 * keeps stored numbers.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum BillState
    {
        [EnumMember]
        Draft = 0,

        [EnumMember]
        Validated = 1,

        [EnumMember]
        Paid = 2,

        [EnumMember]
        SalesModified = 3,

        [EnumMember]
        Estimated = 4,

        [EnumMember]
        Correction = 5
    }
}
