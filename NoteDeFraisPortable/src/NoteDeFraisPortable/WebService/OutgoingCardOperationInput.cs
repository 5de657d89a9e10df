/*
 * Describes one outgoing card operation for the web service: amounts, card, budget, merchant,
 * authorization kind and outcome. The only constructor requires a card id, a value and a currency.
 * It fills every other property from parameters that all have defaults, and builds the
 * TransactionAmount and Merchant objects itself. There is no parameterless constructor, so a
 * deserializer that needs one cannot create this type directly.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class OutgoingCardOperationInput
    {
        [DataMember]
        public TransactionAmount Amount { get; set; }

        [DataMember]
        public Guid? CardId { get; set; }

        [DataMember]
        public CardTransactionCategory? CardTransactionCategory { get; set; }

        [DataMember]
        public AuthorizationType? AuthorizationType { get; set; }

        [DataMember]
        public SimulationCardType? CardType { get; set; }

        [DataMember]
        public Merchant Merchant { get; set; }

        [DataMember]
        public TransactionAmount OriginalAmount { get; set; }

        [DataMember]
        public CardAuthorizationOutcome? Outcome { get; set; }

        [DataMember]
        public string TerminalId { get; set; }

        [DataMember]
        public string TransactionId { get; set; }

        [DataMember]
        public Guid? BudgetId { get; set; }

        /// <summary>
        /// By default it describes an accepted, classic, in-store operation on a virtual card at
        /// one fixed merchant, with an empty TerminalId and TransactionId and no budget.
        /// </summary>
        public OutgoingCardOperationInput(Guid cardId, decimal value, string currency, CardTransactionCategory? cardTransactionCategory = WebService.CardTransactionCategory.InStore, AuthorizationType? authorizationType = WebService.AuthorizationType.Classic, SimulationCardType? cardType = SimulationCardType.Virtual, string merchantCode = "5411", string merchantCity = "Paris", string merchantCountry = "FRA", string merchantId = "541130066", string merchantName = "TestForeverAndEver", decimal? originalvalue = null, string originalcurrency = null, CardAuthorizationOutcome? outcome = CardAuthorizationOutcome.Accepted, string terminalId = "", string transactionId = "", Guid? budgetId = null)
        {
            CardId = cardId;
            Amount = new TransactionAmount(value, currency);
            // Each part falls back on its own: value 10 in "EUR" with only originalcurrency "USD"
            // gives an original amount of 10 "USD".
            OriginalAmount = new TransactionAmount(originalvalue ?? value, originalcurrency ?? currency);

            CardTransactionCategory = cardTransactionCategory;
            AuthorizationType = authorizationType;
            CardType = cardType;
            Outcome = outcome;
            TerminalId = terminalId;
            TransactionId = transactionId;
            BudgetId = budgetId;

            // The merchant is always created from the five merchant parameters, even when all of
            // them keep their defaults.
            Merchant = new Merchant(merchantCode, merchantCity, merchantCountry, merchantId, merchantName);
        }
    }
}
