/*
 * Describes a transaction to simulate: an amount, its currency, a merchant name and a card type.
 */
namespace NoteDeFraisPortable.Model.Payment
{
    public class SimulateTransactionRequest
    {
        public decimal Value { get; set; }
        public string Currency { get; set; }
        public string MerchantName { get; set; }
        public CardType CardType { get; set; }
    }
}
