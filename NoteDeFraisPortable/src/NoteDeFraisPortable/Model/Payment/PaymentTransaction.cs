/*
 * Records a card payment authorization as a persisted object. It adds an id, an acceptance result,
 * an error status, an auth date and a budget id to PaymentControlRequest, and can be built from an
 * OutgoingCardOperationInput.
 */
using NoteDeFraisPortable.WebService;
using System;

namespace NoteDeFraisPortable.Model.Payment
{
    public class PaymentTransaction : PaymentControlRequest, IWithId, IPersistentObject
    {
        public bool Accepted { get; set; }
        public ErrorStatus? ErrorStatus { get; set; }
        public Guid Id { get; set; }
        public DateTime AuthDate { get; set; }
        public Guid? BudgetId { get; set; }

        public PaymentTransaction()
        {
        }

        /// <summary>
        /// Creates a fresh Id and fixes Timeout at 1. TransactionId, AccountId, MerchantCountry,
        /// PaymentId, DateTime, ReadMode, AuthDate and Accepted are not set here and keep their
        /// defaults.
        /// </summary>
        public PaymentTransaction(OutgoingCardOperationInput outgoingCardOperationInput)
        {
            Id = Guid.NewGuid();
            Timeout = 1;
            CardId = outgoingCardOperationInput.CardId.ToString();
            OriginalAmountValue = outgoingCardOperationInput.OriginalAmount.Value;
            OriginalAmountCurrency = outgoingCardOperationInput.OriginalAmount.Currency;
            AmountValue = outgoingCardOperationInput.Amount.Value;
            AmountCurrency = outgoingCardOperationInput.Amount.Currency;
            MerchantId = outgoingCardOperationInput.Merchant.Id;
            MerchantCategoryCode = outgoingCardOperationInput.Merchant.Code;
            MerchantName = outgoingCardOperationInput.Merchant.Name;
            MerchantCity = outgoingCardOperationInput.Merchant.City;
            // The category and the authorization type are stored as the ToString text of the input
            // values.
            TransactionCategory = outgoingCardOperationInput.CardTransactionCategory.ToString();
            AuthorizationType = outgoingCardOperationInput.AuthorizationType.ToString();
            BudgetId = outgoingCardOperationInput.BudgetId;
        }
    }
}
