namespace NoteDeFraisPortable.WebService.Api.Response
{
    using Bratera.Service.Common;
    using Bratera.Service.Common.Model.Mileages;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Contains the configurations informations related to the mileage. 
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MileageRateResponse : IMileageRatePublicApi
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MileageRateResponse"/> class.
        /// </summary>
        /// <param name="rate">The rate of the mileage.</param>
        /// <param name="constantValue">The constant value of the mileage.</param>
        public MileageRateResponse(decimal rate, decimal constantValue)
        {
            // There is no parameterless constructor, so every instance carries a rate and a
            // constant set here.
            this.Rate = rate;
            // With the table formula (Distance * Rate) + ConstantValue, a rate of 0.5 and constant
            // 100 give 600 for 1000 km.
            this.ConstantValue = constantValue;
        }

        /// <summary>
        /// Rate of the mileage.
        /// </summary>
        [DataMember]
        [Description("Rate of the mileage.")]
        public decimal Rate { get; set; }

        /// <summary>
        /// Constant value of the mileage.
        /// </summary>
        [DataMember]
        [Description("Constant value of the mileage.")]
        public decimal ConstantValue { get; set; }
    }
}
