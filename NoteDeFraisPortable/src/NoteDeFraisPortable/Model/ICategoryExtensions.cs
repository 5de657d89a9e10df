/*
 * Extension methods that classify a category from its comma-separated PrimitiveCategories string
 * and read the settings that categories store as serialized strings (VAT accounts, field states,
 * special fields). Classification uses three kinds of match. IsMeal and IsLunch split the string
 * on commas and compare each token exactly and case-sensitively. ContainsPrimitiveCategory and the
 * methods built on it do a case-insensitive substring search. IsFuel, IsWashing, IsPerDiem,
 * IsParking and IsDiesel require the whole string to equal a single value, ignoring case.
 * GetFieldsStates deserializes FieldsStatesStr on every call, so a change is visible only after
 * SetFieldsStates writes it back.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NoteDeFraisPortable.Helpers;
using Bratera.Foundations.DotNetExtensions;

using SpecialFields = System.Collections.Generic.Dictionary<string, NoteDeFraisPortable.Model.FieldState>;

namespace NoteDeFraisPortable.Model
{
    public static class ICategoryExtensions
    {
        public static List<VatAccount> GetListOfAccountsByRate(this ICategorySettings categorySettings)
        {
            // Deserializes VatAccountsByRateStr on each call, so editing the returned list does
            // not change the category.
            return categorySettings.VatAccountsByRateStr.FromSerializedString<List<VatAccount>>();
        }

        public static bool IsMeal(this ICategory category)
        {
            // Tokens are not trimmed or lowercased: "hotel,restaurant" is a meal, but "hotel,
            // restaurant" (token " restaurant") and "Restaurant" are not.
            return category != null && category.PrimitiveCategories != null && category.PrimitiveCategories.Split(',').Any(p => p == "restaurant" || p == "food" || p == "bar" || p == "cafe");
        }

        public static bool HasUnits(this ICategory category)
        {
            // True for a lodging or hotel category even when the InvoiceUnits field is hidden;
            // otherwise it depends only on ViewModel.IsCategoryFieldHidden.
            return category.ContainsPrimitiveCategory("lodging") || category.ContainsPrimitiveCategory("hotel") || !ViewModel.IsCategoryFieldHidden(category, "InvoiceUnits");
        }

        public static bool IsLodging(this ICategory category)
        {
            return CategoriesHelper.IsHotelCategory(category?.PrimitiveCategories);
        }

        public static bool IsNet(this ICategory category)
        {
            return category.ContainsPrimitiveCategory("net");
        }

        public static bool IsFlight(this ICategory category)
        {
            return category.ContainsPrimitiveCategory("flight");
        }

        public static bool IsTaxi(this ICategory category)
        {
            return category.ContainsPrimitiveCategory("taxi");
        }

        /// <summary>
        /// The category is one expenses may use (its use types hold Invoices).
        /// </summary>
        public static bool IsInvoiceUseType(this Bratera.Service.Common.Category category)
        {
            return category != null && category.GetCategoryUseType().HasFlag(CategoryUseType.Invoices);
        }

        public static bool IsMileage(this ICategory category)
        {
            return category.ContainsPrimitiveCategory("mileage");
        }

        public static bool ContainsPrimitiveCategory(this ICategory category, string primitiveCategory)
        {
            // A null category or a blank string gives false. Because this is a substring search,
            // any token that contains the text also matches: IsNet is true for "internet".
            return !string.IsNullOrWhiteSpace(category?.PrimitiveCategories) && category.PrimitiveCategories.IndexOf(primitiveCategory, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static void SetFieldsStates(this ICategory category, SpecialFields fieldStates)
        {
            // Replaces the whole stored map with the serialized form of fieldStates.
            category.FieldsStatesStr = fieldStates.ToSerializedString();
        }

        public static SpecialFields GetFieldsStates(this ICategory category)
        {
            return category.FieldsStatesStr.FromSerializedString<SpecialFields>();
        }

        public static bool IsInvoiceImageMandatory(this ICategory category)
        {
            return category.IsFieldStateMandatory("InvoiceImage");
        }

        public static bool IsAttachedFilesMandatory(this ICategory category)
        {
            return category.IsFieldStateMandatory("AttachedFiles");
        }

        public static bool IsFieldStateMandatory(this ICategory category, string fieldStateName)
        {
            var fieldStates = category.GetFieldsStates();
            // A null or empty map, a missing key, or any state other than Mandatory all give
            // false.
            return !fieldStates.IsNullOrEmpty() && fieldStates.TryGetValue(fieldStateName, out var fieldState) && fieldState.FieldStateType == FieldStateEnum.Mandatory;
        }

        public static bool IsLunch(this ICategory category, Bratera.Service.Common.MealDetails mealsDetails)
        {
            // Finds the first meal token using the same exact comparison as IsMeal.
            var categoryMeal = category?.PrimitiveCategories?.Split(',').FirstOrDefault(p => p == "restaurant" || p == "food" || p == "bar" || p == "cafe");
            // Explicit lunch meal details win. Otherwise a meal category counts as lunch when it
            // has no special fields or when its time window covers the lunch time. For example,
            // "restaurant" with an empty SpecialFieldsStr gives true.
            return (mealsDetails != null && mealsDetails.GetMealTime() == Bratera.Service.Common.MealTime.Lunch) || 
                (!string.IsNullOrWhiteSpace(categoryMeal) &&
                (string.IsNullOrWhiteSpace(category.SpecialFieldsStr) || category.HasLunchTimeConstraints()));
        }

        public static bool HasLunchTimeConstraints(this ICategory category)
        {
            // With no SpecialFieldsStr, or one that deserializes to null, the result is false.
            SpecialFieldsForCategory specialFields = category.SpecialFieldsStr?.FromSerializedString<SpecialFieldsForCategory>();
            if (specialFields == null)
                return false;

            // When both bounds are set, they must bracket Constants.LunchTimeToIncludeMealTickets.
            // When only one is set, that bound alone decides: a start at or before the lunch time,
            // or an end at or after it. When neither is set, the result is false.
            if (specialFields.StartTime != null && specialFields.EndTime != null)
                return specialFields.StartTime <= Constants.LunchTimeToIncludeMealTickets && specialFields.EndTime >= Constants.LunchTimeToIncludeMealTickets;
            else
                return (specialFields.StartTime != null && specialFields.StartTime <= Constants.LunchTimeToIncludeMealTickets) || (specialFields.EndTime != null && specialFields.EndTime >= Constants.LunchTimeToIncludeMealTickets);

        }

        public static bool IsFuel(this ICategory category)
        {
            // Whole-string equality, so "fuel,parking" is not fuel. Unlike IsPerDiem, this method
            // and its neighbours need a non-null category.
            return !string.IsNullOrWhiteSpace(category.PrimitiveCategories) && category.PrimitiveCategories.Equals("fuel", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsWashing(this ICategory category)
        {
            return !string.IsNullOrWhiteSpace(category.PrimitiveCategories) && category.PrimitiveCategories.Equals("rentalcar", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsPerDiem(this ICategory category)
        {
            return category != null && !string.IsNullOrWhiteSpace(category.PrimitiveCategories) && category.PrimitiveCategories.Equals("perdiem", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsParking(this ICategory category)
        {
            return !string.IsNullOrWhiteSpace(category.PrimitiveCategories) && category.PrimitiveCategories.Equals("parking", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsDiesel(this ICategory category)
        {
            return !string.IsNullOrWhiteSpace(category.PrimitiveCategories) && category.PrimitiveCategories.Equals("fueldiesel", StringComparison.OrdinalIgnoreCase);
        }
    }
}
