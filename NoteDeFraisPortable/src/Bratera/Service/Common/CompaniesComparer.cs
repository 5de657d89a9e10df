/*
 * Treats two companies as equal when their Id values are equal, ignoring every other field. The
 * hash is built from Id alone so it stays consistent with Equals.
 */
using System.Collections.Generic;
using Bratera.Service.Common;

namespace Bratera.Service.Common
{
    public class CompaniesComparer : IEqualityComparer<Company>
    {

        public bool Equals(Company x, Company y)
        {
            if (ReferenceEquals(x, y)) return true;

            if (x == null || y == null) return false;

            return x.Id.Equals(y.Id);
        }

        public int GetHashCode(Company obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
