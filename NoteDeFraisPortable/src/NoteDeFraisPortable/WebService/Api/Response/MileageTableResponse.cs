namespace NoteDeFraisPortable.WebService.Api.Response
{
    using Bratera.Service.Common;
    using Bratera.Service.Common.Model.Mileages;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Contains the configurations informations related to the mileage. 
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MileageTableResponse : IMileageTablePublicApi
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MileageTableResponse"/> class.
        /// </summary>
        /// <param name="rateType">Rate type of the mileage.</param>
        /// <param name="listOfDistances">The list of values of mileages. (it is the value of the distance more 1)</param>
        /// <param name="listOfPowers">List of horsepowers.</param>
        /// <param name="configuration">the list of configurations (distance + rate + constant).</param>
        public MileageTableResponse(RateType rateType, int[] listOfDistances, int[] listOfPowers,
            MileageRate[][] configuration)
        {
            // Values are kept as given; the arrays are stored by reference, not copied.
            this.RateType = rateType;
            // Distances are the table columns; -1 stands for the open-ended last band, as the
            // description says.
            this.ListOfDistances = listOfDistances;
            // Powers are the table rows, so Configuration is expected to be indexed as
            // [power][distance].
            this.ListOfPowers = listOfPowers;
            // Each MileageRate is turned into a MileageRateResponse keeping the jagged shape; a
            // null configuration, or a null row, throws here.
            this.Configuration = configuration.Select(l => l.Select(mr => new MileageRateResponse(mr.Rate, mr.ConstantValue)).ToArray()).ToArray();
        }

        /// <summary>
        /// Initializes a new empty instance of the <see cref="MileageTableResponse"/> class.
        /// </summary>
        public MileageTableResponse()
        {
        }

        /// <summary>
        /// Rate type source of the mileage.
        /// </summary>
        [DataMember]
        [Description("Enum attribute which is the rate type source of the mileage table : " +
            "\r\n 0 = Distcount, 1 = Fixed")]
        public RateType RateType { get; set; }

        /// <summary>
        /// Distans of mileages.
        /// </summary>
        [DataMember]
        [Description("List of distances in Km which present the columns of the mileage table. For the car: -1 = more than 20000 Km, " +
            "for the moped, motorcycle and scooter: -1 = more than 6000 Km.")]
        public int[] ListOfDistances { get; set; }

        /// <summary>
        /// Configurations values.
        /// </summary>
        [DataMember]
        [Description("List of horsepowers which present the lines of the mileage table.")]
        public int[] ListOfPowers { get; set; }

        /// <summary>
        /// Configurations value for each type of power and each distance.
        /// </summary>
        [DataMember]
        [Description("Configurations values of the mileage table which are equal to (Distance * Rate) + ConstantValue.")]
        public MileageRateResponse[][] Configuration { get; set; }
    }
}
