/*
 * One cell of a mileage table grid: a rate and a constant value, both decimals serialized as
 * data-contract members.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Mileages
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MileageRate : IMileageRatePublicApi
    {
        [DataMember]
        public decimal Rate { get; set; }

        [DataMember]
        public decimal ConstantValue { get; set; }

        /// <summary>
        /// Omitting the constant sets it to 0.
        /// </summary>
        public MileageRate(decimal rate, decimal constantValue = 0)
        {
            Rate = rate;
            ConstantValue = constantValue;
        }
    }
}
