/*
 * Returns the text set by EnumStringToDisplayAttribute on an enum value's field, found by its
 * ToString name, or null when the field has none.
 */
using System;
using System.Linq;
using System.Reflection;

namespace NoteDeFraisPortable.Model
{
    public static class EnumStringAttributeExtenstion
    {
        public static string GetStringToDisplayValue(this Enum value)
        {
            var field = value.GetType().GetRuntimeField(value.ToString());
            var stringToDisplay = field.GetCustomAttributes<EnumStringToDisplayAttribute>().FirstOrDefault();
            return stringToDisplay != null ? stringToDisplay.StringValue : null;
        }
    }
}
