using System.Runtime.Serialization;
using Bratera.Service.Common;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// How a rule's conditions combine; Xor requires exactly one.
    /// </summary>
    [DataContract(Namespace = Constants.DataContract.Namespace)]
    public enum RuleConditionsMode
    {
        #region Properties
        [EnumMember]
        And = 0,
        [EnumMember]
        Or = 1,
        [EnumMember]
        Xor = 2,

        #endregion
    }
}
