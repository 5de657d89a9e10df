/*
 * Names the four coupon kinds, serialized as data contract enum members.
 */
using System.Runtime.Serialization;
namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CouponType
    {
        /// <summary>
        /// No member is 0, so a default CouponType matches no name.
        /// </summary>
        [EnumMember]
        Extension = 1,
        [EnumMember]
        Discount = 2,
        [EnumMember]
        Tracking = 3,
        [EnumMember]
        Partner = 4,
    }
}
