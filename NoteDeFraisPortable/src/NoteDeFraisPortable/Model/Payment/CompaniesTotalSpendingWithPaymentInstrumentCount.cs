/*
 * Per-company spending total and payment instrument count.
 */
using System;

namespace NoteDeFraisPortable.Model.Payment
{
    public class CompaniesTotalSpendingWithPaymentInstrumentCount
    {
        public CompaniesTotalSpendingWithPaymentInstrumentCount()
        {
        }

        /// <summary>
        /// Null amounts or counts become 0 through GetValueOrDefault.
        /// </summary>
        public CompaniesTotalSpendingWithPaymentInstrumentCount(Guid companyId, decimal? totalSpent, int? paymentInstrumentCount)
        {
            CompanyId = companyId;
            TotalSpent = totalSpent.GetValueOrDefault();
            PaymentInstrumentCount = paymentInstrumentCount.GetValueOrDefault();
        }

        public Guid CompanyId { get; set; }

        public decimal TotalSpent { get; set; }

        public int PaymentInstrumentCount { get; set; }
    }
}
