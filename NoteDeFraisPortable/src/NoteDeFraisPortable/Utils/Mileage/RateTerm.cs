/*
 * Monetary term the mileage builder uses for rates and constant amounts.
 */
using NoteDeFraisPortable.Utils.Mileage;

namespace NoteDeFraisPortable.Utils.Mileage
{
    public class RateTerm : MonetaryTerm
    {
        public RateTerm(decimal rate, string currency) : base(rate, currency)
        {
        }
    }
}
