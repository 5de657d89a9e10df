/*
 * Card usage figures sent as event traits: the cardholder count, the amount spent and an estimated
 * bill, with both amounts kept as display strings.
 */
using Newtonsoft.Json;
using System.Globalization;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Growth.CanduEvent.Traits
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BrateraCardsTraits
    {
        [DataMember]
        [JsonProperty(PropertyName = "cardHoldersCount")]
        public int CardHoldersCount;

        [DataMember]
        [JsonProperty(PropertyName = "companySpentAmount")]
        public string CompanySpentAmount;

        [DataMember]
        [JsonProperty(PropertyName = "estimatedBill")]
        public string EstimatedBill;

        public BrateraCardsTraits()
        {
            CardHoldersCount = 0;
            CompanySpentAmount = "0.00";
            EstimatedBill = "0 EUR";
        }

        public BrateraCardsTraits(ExtendedPaymentFreeTrial extendedPaymentFreeTrial)
        {
            CardHoldersCount = extendedPaymentFreeTrial?.CardHoldersCount ?? 0;
            // Uses the invariant culture with two decimals, so 1234.5 becomes 1234.50 whatever the
            // server culture is. A null trial yields 0.00, which matches the default constructor.
            CompanySpentAmount = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", extendedPaymentFreeTrial?.TotalAmount ?? 0m);
            EstimatedBill = CalculateEstimatedBill(extendedPaymentFreeTrial?.CardHoldersCount ?? 0);
        }

        private string CalculateEstimatedBill(int cardHoldersCount)
        {
            // Charges five EUR per cardholder up to 17, then a flat 89: 10 cardholders gives 50
            // EUR, 17 gives 85 EUR, and 18 or more gives 89 EUR.
            return cardHoldersCount <= 17 ? $"{cardHoldersCount * 5} EUR" : "89 EUR";
        }
    }
}
