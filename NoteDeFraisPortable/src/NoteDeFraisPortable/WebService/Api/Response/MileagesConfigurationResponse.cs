namespace NoteDeFraisPortable.WebService.Api.Response
{
    using Bratera.Service.Common;
    using Bratera.Service.Common.Model.Mileages;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class with the response of the API of configuration of the mileage.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MileagesConfigurationResponse
    {
        /// <summary>
        /// Constructor of the MileagesConfigurationResponse.
        /// </summary>
        /// <param name="mileageTable">The configuration of the mileage of a car.</param>
        /// <param name="mileageConfigurationCurrency">The currency of the configuration.</param>
        /// <param name="mileageConfigSource">The configuration source of the type of the mileage.</param>
        public MileagesConfigurationResponse(MileageTableResponse mileageTable = null, string mileageConfigurationCurrency = null, MileageConfigSourceEnum? mileageConfigSource = null)
        {
            // All arguments are optional, so a call with none builds an empty response whose three
            // members are null.
            this.MileageTable = mileageTable;
            // May be null when no currency is given; nothing here checks it.
            this.MileageConfigurationCurrency = mileageConfigurationCurrency;
            // A null source is kept as null rather than mapped to a default value such as Tenant.
            this.MileageConfigSource = mileageConfigSource;
        }

        /// <summary>
        /// Configuration of the mileage of a car.
        /// </summary>
        [DataMember]
        [Description("Mileage table of the mileage configuration.")]
        public MileageTableResponse MileageTable { get; set; }

        /// <summary>
        /// Currencty of the configuration.
        /// </summary>
        [DataMember]
        [Description("Currency of the mileage configuration.")]
        public string MileageConfigurationCurrency { get; set; }

        /// <summary>
        /// Configuration source of the type of the mileage.
        /// </summary>
        [DataMember]
        [Description("Enum attribute which is the configuratiojn source of the mileage configuration : " +
            "\r\n 0 = Tenant, 1 = Company, 2 = Hierarchy, 3 = Equipment, 4 = Project")]
        public MileageConfigSourceEnum? MileageConfigSource { get; set; }
    }
}
