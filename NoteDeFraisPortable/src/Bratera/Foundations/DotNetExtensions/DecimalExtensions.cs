using System;

namespace Bratera.Foundations.DotNetExtensions
{
    public static class DecimalExtensions
    {
        /// <summary>
        /// True when the two values differ by less than the precision (exactly equal for a zero precision).
        /// </summary>
        public static bool EqualsDecimalsWithPrecision(this decimal value, decimal other, decimal precision = 0.0001m)
        {
            return precision <= 0 ? value == other : Math.Abs(value - other) < precision;
        }

        public static bool IsNullOrZero(this decimal? value)
        {
            return !value.HasValue || value.Value == 0;
        }

        /// <summary>
        /// The same value without trailing zeros in its scale (2.500m becomes 2.5m).
        /// </summary>
        public static decimal Normalize(this decimal value)
        {
            return value / 1.000000000000000000000000000000000m;
        }
    }
}
