/*
 * Monetary term for the equation's result; its formatted text is the base formatting followed by a
 * space and the currency code.
 */
using System;

namespace NoteDeFraisPortable.Utils.Mileage
{
    public class ValueTerm : MonetaryTerm
    {
        public ValueTerm(decimal value, string currency) : base(value, currency)
        {
        }

        public override String ToString(string format, IFormatProvider formatProvider)
        {
            return base.ToString(format, formatProvider) + " " + Currency;
        }
    }
}
