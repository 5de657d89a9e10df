/*
 * Wraps a single Coupon in a BaseResponse data contract. The coupon is given at construction and
 * stays settable afterwards.
 */
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.ExchangeRates;
using Bratera.Service;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SignupFormDetailsResponse : BaseResponse
    {
        [DataMember]
        public Coupon Coupon { get; set; }

        public SignupFormDetailsResponse(Coupon coupon)
        {
            Coupon = coupon;
        }


    }

}
