using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// We use flag for specifying values that additional categories can apply to
    /// </summary>
    [Flags]
    [DataContract(Namespace = Constants.DataContract.Namespace)]
    public enum AdditionalCategoryUseTypes
    {
        /// <summary>
        /// Flags: new members must be powers of two; None means no additional use.
        /// </summary>
        [EnumMember]
        None = 0,
        [EnumMember]
        FMD = 1,
    }
}
