/*
 * Compares decimal VAT amounts with a tolerance: Equals and Compare treat values at most 0.02
 * apart as equal, and two extra checks apply a near-zero tolerance and a 0.1 tolerance.
 */
using System;
using System.Collections.Generic;

namespace Bratera.Common.Taxes
{
	public class DecimalComparerForVat : IEqualityComparer<decimal>, IComparer<decimal>
	{
        private static readonly decimal epsilon = 0.02m;
        private static readonly decimal maxToleranceForHtMatching = 0.1000001m;
        public static readonly decimal EpsilonForLowTolerance = 0.0000000000000001m;

        public bool Equals(decimal x, decimal y)
        {
            if (Math.Abs(x - y) <= epsilon)
                return true;
            else
                return false;
        }

        public bool EqualsWithinLowTolerance(decimal x, decimal y)
        {
            if (Math.Abs(x - y) <= EpsilonForLowTolerance)
                return true;
            else
                return false;
        }

        public bool IsMatchHTAndTVA(decimal x, decimal y)
        {
            if (Math.Abs(x - y) <= maxToleranceForHtMatching)
                return true;
            else
                return false;
        }

        public int GetHashCode(decimal obj)
        {
            // A constant hash keeps hashing consistent with the tolerant Equals, because values
            // 0.02 apart must hash alike.
            return 0;
        }

        public int Compare(decimal x, decimal y)
        {
            // Values within 0.02 compare as 0 (for example 1.00 and 1.02); otherwise normal
            // ordering applies.
            if (Equals(x, y))
                return 0;
            else
                return decimal.Compare(x, y);
        }
    }
}
