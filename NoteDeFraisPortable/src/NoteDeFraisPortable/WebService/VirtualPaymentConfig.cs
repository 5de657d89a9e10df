/*
 * Chooses the virtual card type and holds the company settings for each of the two card providers.
 * Json.NET uses the parameterless constructor. The single-argument constructor leaves both
 * provider configurations null, and GetDefault builds one with only the Alvonor settings filled
 * in.
 */
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VirtualPaymentConfig
    {
        [DataMember]
        public CardType CardType { get; set; }

        [DataMember]
        public AmexCompanyConfig AmexCompanyConfig { get; set; }

        [DataMember]
        public AlvonorCompanyConfig AlvonorCompanyConfig { get; set; }

        [JsonConstructor]
        public VirtualPaymentConfig() { }

        /// <summary>
        /// Both provider configurations stay null, so callers must not assume either is present.
        /// </summary>
        public VirtualPaymentConfig(CardType cardType)
        {
            CardType = cardType;
        }

        public VirtualPaymentConfig(CardType cardType, AmexCompanyConfig amexCompanyConfig, AlvonorCompanyConfig alvonorCompanyConfig)
        {
            CardType = cardType;
            AmexCompanyConfig = amexCompanyConfig;
            AlvonorCompanyConfig = alvonorCompanyConfig;
        }

        /// <summary>
        /// Defaults to a Alvonor card with Alvonor settings and no Amex settings.
        /// </summary>
        public static VirtualPaymentConfig GetDefault()
        {
            // Builds a new instance on every call rather than sharing one.
            return new VirtualPaymentConfig(CardType.Alvonor, null, AlvonorCompanyConfig.GetDefault());
        }
    }
}
