/*
 * Carries one mobile payment transaction over the contract: the offer type bought, the receipt
 * text and the number of licences. The parameterless constructor serves deserializers, which then
 * fill the setters. The other constructor sets all three values in one call.
 */
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using PCLStorage;
using Xamarin.Forms;
using Bratera.Foundations.Serialization;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MobilePaymentTransaction
    {
        /// <summary>
        /// JsonConstructor tells Json.NET to use this empty constructor and then assign the
        /// properties through their setters.
        /// </summary>
        [JsonConstructor]
        public MobilePaymentTransaction()
        {
        }

        public MobilePaymentTransaction(OfferType offerType, string transactionReceipt, int licencesCount)
        {
            TransactionOfferType = offerType;
            TransactionReceipt = transactionReceipt;
            LicencesCount = licencesCount;
        }

        [DataMember]
        public OfferType TransactionOfferType { get; set; }

        [DataMember]
        public string TransactionReceipt { get; set; }

        [DataMember]
        public int LicencesCount { get; set; }
    }
}
