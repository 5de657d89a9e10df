/*
 * Resolves the display name of a filterable property through its ColumnNameKey.
 */
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    public static class FilterablePropertyAttributeExtension 
    {
        /// <summary>
        /// Returns null when no localization manager is given. The attribute itself must be
        /// non-null.
        /// </summary>
        public static string GetFullName(this FilterablePropertyAttribute filterablePropertyAttribute, LocalizationManager localizationManager)
        {
            return localizationManager?.GetLocalizedString(filterablePropertyAttribute.ColumnNameKey);
        }
    }
}
