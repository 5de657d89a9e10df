/*
 * Converts between TravelCategoryType values and lowercase category strings, in both directions.
 * Going from value to string, each listed value maps to a fixed string and any other value maps to
 * an empty string. Going back, matching ignores case, and any blank or unmatched text becomes
 * OTHER, so OTHER gives "misc" and "misc" gives OTHER again.
 */
using System;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    public static class TravelCategoryTypeExtensions
    {
        public static string GetPrimitiveCategoryFromTravelCategoryType(this TravelCategoryType travelCategoryType)
        {
            switch (travelCategoryType)
            {
                // A value outside these cases, such as an undefined number cast to the enum,
                // reaches default and yields an empty string.
                case TravelCategoryType.CARRENTAL:
                    return "rentalcar";
                case TravelCategoryType.FLIGHT:
                    return "flight";
                case TravelCategoryType.LODGING:
                    // The only multi-part result, "lodging,hotel"; the reverse method accepts this
                    // exact text as well as each part alone.
                    return string.Join(",", "lodging", "hotel");
                case TravelCategoryType.TRAIN:
                    return "train";
                case TravelCategoryType.BUS:
                    return "bus";
                case TravelCategoryType.TAXI:
                    return "taxi";
                case TravelCategoryType.FOOD:
                    return "food";
                case TravelCategoryType.TRAVELBOOKINGFEE:
                    return "travelbookingfee";
                case TravelCategoryType.OTHER:
                    return "misc";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Not an extension method, so it is called on the class. Comparisons use ordinal
        /// case-insensitive matching without trimming, so "FLIGHT" gives FLIGHT but " flight" falls
        /// through to OTHER.
        /// </summary>
        public static TravelCategoryType GetTravelCategoryTypeFromPrimitiveCategory(string travelPrimitiveCategory)
        {
            if (string.IsNullOrWhiteSpace(travelPrimitiveCategory))
            {
                // Null, empty and whitespace-only input all land here.
                return TravelCategoryType.OTHER;
            }
            else if (string.Equals(travelPrimitiveCategory, "rentalcar", StringComparison.OrdinalIgnoreCase))
            {
                return TravelCategoryType.CARRENTAL;
            }
            else if (string.Equals(travelPrimitiveCategory, "flight", StringComparison.OrdinalIgnoreCase))
            {
                return TravelCategoryType.FLIGHT;
            }
            else if (string.Equals(travelPrimitiveCategory, string.Join(",", "lodging", "hotel"), StringComparison.OrdinalIgnoreCase) || string.Equals(travelPrimitiveCategory, "lodging", StringComparison.OrdinalIgnoreCase) || string.Equals(travelPrimitiveCategory, "hotel", StringComparison.OrdinalIgnoreCase))
            {
                // "Hotel,Lodging" in that order matches none of the three checks and ends as
                // OTHER.
                return TravelCategoryType.LODGING;
            }
            else if (string.Equals(travelPrimitiveCategory, "train", StringComparison.OrdinalIgnoreCase))
            {
                return TravelCategoryType.TRAIN;
            }
            else if (string.Equals(travelPrimitiveCategory, "bus", StringComparison.OrdinalIgnoreCase))
            {
                return TravelCategoryType.BUS;
            }
            else if (string.Equals(travelPrimitiveCategory, "taxi", StringComparison.OrdinalIgnoreCase))
            {
                return TravelCategoryType.TAXI;
            }
            else if (string.Equals(travelPrimitiveCategory, "food", StringComparison.OrdinalIgnoreCase))
            {
                return TravelCategoryType.FOOD;
            }
            else if (string.Equals(travelPrimitiveCategory, "travelbookingfee", StringComparison.OrdinalIgnoreCase))
            {
                return TravelCategoryType.TRAVELBOOKINGFEE;
            }
            else
            {
                return TravelCategoryType.OTHER;
            }
        }
    }
}
