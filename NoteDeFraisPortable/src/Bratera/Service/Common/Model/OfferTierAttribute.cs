/*
 * Attribute placed on enum fields, at most one per field, naming the OfferTier equivalent that
 * OfferTierMapper reads.
 */
using NoteDeFraisPortable.Model;
using System;

namespace Bratera.Service.Common.Model
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class OfferTierAttribute : Attribute
    {
        public OfferTier OfferTierEquivalent { get; set; }
        public OfferTierAttribute(OfferTier offerTierEquivalent)
        {
            OfferTierEquivalent = offerTierEquivalent;
        }
    }
}
