/*
 * Pairs a budget id with a payment configuration id.
 */
using System;

namespace NoteDeFraisPortable.WebService.Card
{
    public class BudgetCardLink
    {
        public Guid BudgetId { get; set; }

        public Guid PaymentConfigsId { get; set; }
    }
}
