/*
 * Maps each OfferType value to the OfferTier named by its OfferTierAttribute, using a name-keyed
 * table built once by reflection when the class first starts.
 */
using NoteDeFraisPortable.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Bratera.Service.Common.Model
{
    public static class OfferTierMapper
    {
        private static readonly IReadOnlyDictionary<string, OfferTier?> offerTiersEquivalents = GetOfferTiersEquivalents();

        /// <summary>
        /// Every public field of OfferType becomes a key by name; a field without the attribute
        /// maps to null.
        /// </summary>
        private static Dictionary<string, OfferTier?> GetOfferTiersEquivalents()
            => typeof(OfferType)
                .GetMembers()
                .Where(m => m.MemberType == MemberTypes.Field)
                .ToDictionary(m => m.Name, m => m.GetCustomAttribute<OfferTierAttribute>()?.OfferTierEquivalent);

        public static OfferTier GetEquivalentOfferTier(this OfferType offerType)
        {
            // A value whose name is not a key throws KeyNotFoundException. A value without the
            // attribute throws the ArgumentException below.
            var res = offerTiersEquivalents[offerType.ToString()];
            if (!res.HasValue)
                throw new ArgumentException();
            return res.GetValueOrDefault();
        }
    }
}
