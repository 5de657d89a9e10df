/*
 * Holds a ceiling amount and a pair of rates. The Rates setter silently ignores any array that is
 * not exactly two values, each within zero to one inclusive.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SubscriptionCompensationTable
    {
        [DataMember]
        public decimal CeilingAmount { get; set; }

        /// <summary>
        /// Stays null until a valid two-rate array is accepted.
        /// </summary>
        decimal[] rates;
        [DataMember]
        public decimal[] Rates
        {
            get
            {
                return rates;
            }
            // A rejected array leaves the previous value. For example, {0.6m, 0.5m} is stored,
            // while {1.2m, 0.5m} or a three-element array is dropped and Rates stays null.
            set
            {
                if (value != null && value.Length == 2 && value.All(rate => IsValidRate(rate)))
                    rates=value;
            }
        }

        public SubscriptionCompensationTable(decimal ceilingAmount, decimal[] rates)
        {
            CeilingAmount = ceilingAmount;
            // Here rates is the parameter, which hides the field of the same name, so the value
            // still goes through the validating setter.
            Rates = rates;
        }

        private bool IsValidRate(decimal rate)
        {
            return rate >= decimal.Zero && rate <= decimal.One;
        }
       
    }
}
