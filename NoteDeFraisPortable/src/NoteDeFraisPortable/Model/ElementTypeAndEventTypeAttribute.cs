/*
 * Links event-type enum values to the element types they concern through an attribute on each enum
 * field, and reads those links back by reflection in both directions. Both lookups find the field
 * by the value's ToString name and use only the first attribute found on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Attribut sur les enum EventTypes pour déterminer à quoi ils sont liés (User,Mission,Invoice ...)
    /// </summary>
    public class ElementTypeToEventTypeAttribute : Attribute
    {
        public ElementTypeToEventTypeAttribute(params ElementType[] elementTypes)
        {
            ElementTypes = elementTypes;
        }

        public ElementType[] ElementTypes { get; set; }
    }

    public static class ElementTypeToEventTypeAttributeExtenstion
    {
        public static List<T> GetRelatedEventTypes<T>(this ElementType elementType) where T : struct
        {
            var eventTypes = new List<T>();

            foreach (T type in Enum.GetValues(typeof(T)))
            {
                var field = type.GetType().GetRuntimeField(type.ToString());
                ElementType[] elemenTypes = field
                    .GetCustomAttributes<ElementTypeToEventTypeAttribute>()
                    .FirstOrDefault()?.ElementTypes;
                // Values whose field has no attribute are skipped, so the list can be empty but
                // never null.
                if (elemenTypes != null && elemenTypes.Contains(elementType))
                    eventTypes.Add(type);
            }
            return eventTypes;
        }

        public static List<ElementType> GetRelatedElementTypes<T>(this T eventType) where T : struct
        {
            var field = eventType.GetType().GetRuntimeField(eventType.ToString());
            // Returns null when the field has no attribute, but an empty list when the attribute
            // was written with no arguments.
            return field.GetCustomAttributes<ElementTypeToEventTypeAttribute>().FirstOrDefault()?.ElementTypes?.ToList();
        }
    }
}
