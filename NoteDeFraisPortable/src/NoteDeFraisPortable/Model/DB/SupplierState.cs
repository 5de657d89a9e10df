/*
 * Supplier states: Active is 0 and Inactive is 1, with All set apart at -1.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.DB
{
    public enum SupplierState
    {
        [EnumMember]
        All = -1,
        [EnumMember]
        Active = 0,
        [EnumMember]
        Inactive = 1
    }
}
