/*
 * Custom attribute carrying one string, passed to the constructor and kept in a settable property.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public class EnumStringToDisplayAttribute : System.Attribute
    {
        public EnumStringToDisplayAttribute(string stringValue)
        {
            StringValue = stringValue;
        }
        public String StringValue { get; set; }
    }
}
