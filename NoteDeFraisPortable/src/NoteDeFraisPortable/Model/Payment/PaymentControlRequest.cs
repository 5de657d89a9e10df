/*
 * Describes a card payment to be checked: transaction, account, card and payment ids, an original
 * amount and an amount each with its currency, merchant details, category, authorization type and
 * a timeout. PaymentTransaction extends it.
 */
using System;

namespace NoteDeFraisPortable.Model.Payment
{
    public class PaymentControlRequest 
    {
        public int Timeout { get; set; }
        public string TransactionId { get; set; }
        public string AccountId { get; set; }
        public string CardId { get; set; }
        
        /// <summary>
        /// Holds a long value rather than a DateTime and, like ReadMode, carries the NotPersisted
        /// marker. PaymentTransaction keeps its own AuthDate as a DateTime.
        /// </summary>
        [NotPersisted]
        public long DateTime { get; set; }
        public decimal OriginalAmountValue { get; set; }
        public string OriginalAmountCurrency { get; set; }
        public decimal AmountValue { get; set; }
        public string AmountCurrency { get; set; }
        public string MerchantId { get; set; }
        public string MerchantCategoryCode { get; set; }
        public string MerchantName { get; set; }
        public string MerchantCity { get; set; }
        public string MerchantCountry { get; set; }
        public string PaymentId { get; set; }
        public string TransactionCategory { get; set; }
        public string AuthorizationType { get; set; }
        
        [NotPersisted]
        public string ReadMode { get; set; }
    }
}
