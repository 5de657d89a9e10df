/*
 * Invoice row extended with aggregated transaction sums, the lowest payment state, an advance
 * deduction and an element name, all set after loading.
 */
using NoteDeFraisPortable.Model.DB;

namespace NoteDeFraisPortable.Model.Service
{
    public class ExtendedInvoiceInDb : InvoiceWithRawData
    {
        public decimal? TransactionsSumValue { get; set; }
        public decimal? TransactionsSumInCurrency { get; set; }
        public decimal? TransactionsSumInLocalCurrency { get; set; }
        public PaymentState? MinTransactionsPaymentState { get; set; }

        /// <summary>
        /// Copies only RawOcrResult from the given raw data and returns this same instance so calls
        /// can be chained. A null argument throws when its field is read.
        /// </summary>
        public ExtendedInvoiceInDb fillRawDataFields(InvoiceRawData invoiceRawData)
        {
            RawOcrResult = invoiceRawData.RawOcrResult;
            return this; 
        }

        public decimal? DeductedValueFromAdvance { get; set; }

        public string ElementName { get; set; }
    }
}
