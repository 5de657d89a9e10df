using System;

namespace Bratera.Foundations.DotNetExtensions
{
    public static class GuidExtensions
    {
        /// <summary>
        /// True for no value or the empty Guid.
        /// </summary>
        public static bool IsNullOrEmpty(this Guid? value)
        {
            return !value.HasValue || value.Value == Guid.Empty;
        }

        /// <summary>
        /// True for the empty Guid.
        /// </summary>
        public static bool IsNullOrEmpty(this Guid value)
        {
            return value == Guid.Empty;
        }
    }
}
