using System.Collections.Generic;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Represents a mission comparer
    /// </summary>
    public class MissionComparer : IEqualityComparer<Mission>
    {
        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">The first object of type <see cref="Mission"/> to compare.</param>
        /// <param name="y">The second object of type <see cref="Mission"/> to compare.</param>
        /// <returns>true if the specified objects are equal; otherwise, false.</returns>
        public bool Equals(Mission x, Mission y)
        {
            // Identity rests only on Id, so two instances with different content but the same Id
            // are equal.
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null)
                return false;
            return x.Id.Equals(y.Id);
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> for which a hash code is to be returned.</param>
        /// <returns>A hash code for the specified object.</returns>
        public int GetHashCode(Mission obj)
        {
            // A null argument throws here, whereas Equals accepts null.
            return obj.Id.GetHashCode();
        }
    }
}
