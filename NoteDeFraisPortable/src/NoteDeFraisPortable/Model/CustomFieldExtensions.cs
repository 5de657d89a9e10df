/*
 * Reads and writes a custom-field dictionary that is stored as a JSON data-contract string on
 * elements, and classifies elements as invoices. GetCustomFields and SetCustomFields are the two
 * directions of that string, keyed by field id. The mileage, per-diem and advance flags, and
 * CastToInvoice, first call GetIsInvoice. GetIsInvoice compares the exact runtime type, so a
 * subclass of either invoice type counts as a non-invoice.
 */
using System;
using System.Collections.Generic;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    public static class CustomFieldExtensions
    {
        /// <summary>
        /// Returns null, not an empty dictionary, when the stored string is null or empty, so
        /// callers must check for null.
        /// </summary>
        public static Dictionary<Guid, string> GetCustomFields(this IWithCustomFieldsBase elementWithCustomFields)
        {
            if (!string.IsNullOrEmpty(elementWithCustomFields.CustomFieldsStr))
            {
                // Every occurrence of the empty-guid text is removed from the whole string before
                // parsing, wherever it appears.
                string customFields = elementWithCustomFields.CustomFieldsStr.Replace(Guid.Empty.ToString(), null); // During first version of customfield, unknown values where sent with guid
                return SerializationHelpers.FromSerializedString<Dictionary<Guid, string>>(customFields, SerializationType.JsonDataContract);
            }
            return null;
        }

        public static void SetCustomFields(this IWithCustomFieldsBase elementWithCustomFields, Dictionary<Guid, string> customFields)
        {
            elementWithCustomFields.CustomFieldsStr = SerializationHelpers.ToSerializedString(customFields, SerializationType.JsonDataContract, false);
        }

        public static bool? GetIsMileage(this IWithCustomFields elementWithCustomFields)
        {
            // The flag is read from ExtendedInvoice, so an invoice whose ExtendedInvoice is null
            // yields null. Any non-invoice yields false.
            if (elementWithCustomFields.GetIsInvoice())
            {
                Invoice invoice = elementWithCustomFields as Invoice;
                return invoice.ExtendedInvoice?.IsMileage;
            }
            else return false;
        }
        public static bool? GetIsPerdiem(this IWithCustomFields elementWithCustomFields)
        {
            if (elementWithCustomFields.GetIsInvoice())
            {
                Invoice invoice = elementWithCustomFields as Invoice;
                return invoice.ExtendedInvoice?.IsPerDiem;
            }
            else return false;
        }
        public static bool? GetIsAdvance(this IWithCustomFields elementWithCustomFields)
        {
            if (elementWithCustomFields.GetIsInvoice())
            {
                IInvoiceBaseWithoutRawData invoice = elementWithCustomFields as IInvoiceBaseWithoutRawData;
                // Advance here refers to the use type. A null UseType resolves to Invoice, so the
                // result is false.
                return invoice != null && invoice.GetUseType() == InvoiceUseType.Advance;
            }
            else return false;
        }
        public static bool GetIsInvoice(this IWithCustomFields elementWithCustomFields)
        {
            if (elementWithCustomFields == null)
            {
                return false;
            }
            return elementWithCustomFields.GetType() == typeof(Invoice) ||
                   elementWithCustomFields.GetType() == typeof(ExtendedInvoice);
        }

        public static Invoice CastToInvoice(this IWithCustomFields elementWithCustomFields)
        {
            if (elementWithCustomFields == null)
            {
                return null;
            }
            // Returns null both for null input and for any element whose type is not exactly one
            // of the invoice types.
            return GetIsInvoice(elementWithCustomFields) ? elementWithCustomFields as Invoice : null;
        }
    }
}
