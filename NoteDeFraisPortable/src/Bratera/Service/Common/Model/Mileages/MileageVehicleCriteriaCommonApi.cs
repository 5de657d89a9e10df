/*
 * Declares a distance unit enum and two public-API shapes, one for a mileage rate with a constant
 * value and one for a rate table.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Mileages
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum DistanceUnitEnum
    {
        [EnumMember]
        Kilometre,
        [EnumMember]
        Mile,
        [EnumMember]
        CompanyDefault,
        /// <summary>
        /// Aliases reuse their target's number and lack EnumMember, so the data contract keeps only
        /// Kilometre, Mile and CompanyDefault. The aliases just give extra names in code; km and Km
        /// differ only by case.
        /// </summary>
        Kilometer = Kilometre,
        Kilometers = Kilometre,
        Kilometres = Kilometre,
        Km = Kilometre,
        km = Kilometre,
        Mi = Mile,
        Miles = Mile,
        mile = Mile,
        Default = CompanyDefault,
    }
    public interface IMileageRatePublicApi
    {
        decimal Rate { get; set; }
        decimal ConstantValue { get; set; }
    }
    public interface IMileageTablePublicApi
    {
        RateType RateType { get; set; }
        // Should be nullable int[] but we need to pass it every time
        int[] ListOfDistances { get; set; }
        int[] ListOfPowers { get; set; }
    }
}
