using System;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Keys of the localized texts that display enum members.
    /// </summary>
    public static class LocalizedString
    {
        public const string UniversalTotalTaxable_TTC = "universalTotalTaxable.ttc";
        public const string UniversalTotalTaxable_HT = "universalTotalTaxable.ht";
        public const string UniversalTotalTaxable_VAT = "universalTotalTaxable.vat";
    }

    /// <summary>
    /// Names the localized text that displays an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class LocalizedStringAttribute : Attribute
    {
        public LocalizedStringAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
