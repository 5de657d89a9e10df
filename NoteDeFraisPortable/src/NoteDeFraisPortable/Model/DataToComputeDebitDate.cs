/*
 * Carries a creation time and a PaymentState, both set through properties after empty
 * construction.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public class DataToComputeDebitDate
    {
        public DateTime CreatedAt { get; set; }
        public PaymentState PaymentState { get; set; }

        public DataToComputeDebitDate()
        {
        }
    }
}
