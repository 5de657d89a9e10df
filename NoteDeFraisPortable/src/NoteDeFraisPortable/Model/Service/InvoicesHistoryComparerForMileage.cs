/*
 * Equality comparer for invoice history entries that are mileage expenses. Two entries match when
 * the named first-level properties agree. After each entry's CategoryExtraDataStr is decoded as
 * MileageExpenses JSON, the named mileage properties must agree as well. The properties to compare
 * come from the two name lists in Constants and are looked up by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model.Service
{
    public class InvoicesHistoryComparerForMileage : IEqualityComparer<InvoicesHistory>
    {
        public bool Equals(InvoicesHistory first, InvoicesHistory second)
        {
            // Any null argument makes the pair unequal, even when both are null.
            if (first == null || second == null)
            {
                return false;
            }
            else
            {
                bool areFristLevelPropertiesEqual = ArePropertiesEquals(first, second, GetPropertiesByFieldNames(first, Constants.InvoiceHistoryFieldsNamesToCompare));

                if (!areFristLevelPropertiesEqual)
                {
                    return false;
                }
                else
                {
                    MileageExpenses firstMileageExpense = SerializationHelpers.FromSerializedString<MileageExpenses>(first.CategoryExtraDataStr, SerializationType.Json);
                    MileageExpenses secondMileageExpense = SerializationHelpers.FromSerializedString<MileageExpenses>(second.CategoryExtraDataStr, SerializationType.Json);

                    // If either extra-data string decodes to null, the mileage part is not
                    // compared and the first-level result stands.
                    if (firstMileageExpense == null || secondMileageExpense == null)
                    {
                        return true;
                    }

                    bool areMileageExpensesPropertiesEqual = ArePropertiesEquals(firstMileageExpense, secondMileageExpense, GetPropertiesByFieldNames(firstMileageExpense, Constants.MileageExpensesFieldsNamesToCompare));

                    return areMileageExpensesPropertiesEqual;
                }
            }
        }

        /// <summary>
        /// A property blocks equality only when both values are non-null and unequal, so a null on
        /// either side passes. Example: null against 5 counts as equal, while 4 against 5 does not.
        /// </summary>
        private bool ArePropertiesEquals(object first, object second, IEnumerable<PropertyInfo> propertiesToCompare)
        {
            if (first == null || second == null)
            {
                return true;
            }
            else
            {
                foreach (PropertyInfo prop in propertiesToCompare)
                {
                    var firstObj = prop.GetValue(first);
                    var secondObj = prop.GetValue(second);

                    if (firstObj != null && secondObj != null && !firstObj.Equals(secondObj))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Hashes by Id alone.
        /// </summary>
        public int GetHashCode(InvoicesHistory obj)
        {
            return obj.Id.GetHashCode();
        }

        /// <summary>
        /// Takes the properties of the object's runtime type whose names appear in the list; names
        /// with no matching property are ignored.
        /// </summary>
        internal static IEnumerable<PropertyInfo> GetPropertiesByFieldNames(object obj, List<string> fieldsNamesToInclude)
        {
            return obj.GetType().GetRuntimeProperties().Where(prop => fieldsNamesToInclude.Contains(prop.Name));
        }
    }
}
