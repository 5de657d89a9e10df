/*
 * Tells whether a limit is absolute or a percentage; Absolute is 0, so an unset field reads as
 * Absolute.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Constants.DataContract.Namespace)]
    public enum InvoiceLimitType
    {
        #region Properties

        [EnumMember]
        [Description("Absolute")]
        Absolute = 0,

        [EnumMember]
        [Description("Percentage")]
        Percentage = 1

        #endregion Properties
    }
}
