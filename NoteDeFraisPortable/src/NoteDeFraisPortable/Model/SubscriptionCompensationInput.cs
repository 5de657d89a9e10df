/*
 * Bundles one subscription's type, amount, start date and currency code for compensation
 * calculations. The empty constructor leaves the amount at zero, the date at DateTime.MinValue and
 * Currency null until the setters fill them.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public class SubscriptionCompensationInput
    {
       
        public SubscriptionCompensationInput()
        { }

        /// <summary>
        /// The parameter subscriptionCurrency fills Currency; the other arguments map to the
        /// properties of the same name.
        /// </summary>
        public SubscriptionCompensationInput(SubscriptionTypeEnum subscriptionType, decimal subscriptionValue,DateTime subscriptionStartDate, string subscriptionCurrency)
        {
            SubscriptionType = subscriptionType;
            SubscriptionValue = subscriptionValue;
            SubscriptionStartDate = subscriptionStartDate;
            Currency = subscriptionCurrency;
        }

        public SubscriptionTypeEnum SubscriptionType { get; set; }
        public decimal SubscriptionValue { get; set; }
        public DateTime SubscriptionStartDate { get; set; }
        public string Currency { get; set; }
    }
}
