/*
 * Enums for import column settings: how strictly a column is validated, and its value type.
 * Json.NET writes ImportColumnType by member name through StringEnumConverter, and writes
 * ColumnValidationType, which has no converter, as an integer by default.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace NoteDeFraisPortable.Model.Integrations.Imports
{
    public enum ColumnValidationType
    {
        Warning,
        Blocking
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum ImportColumnType
    {
        String,

        Mail,

        DateTime,

        BankAccount,
        
        Boolean,

        Enum,

        StringArray,

        Guid,

        Currency,

        Country,
        
        Language,

        Decimal,

        Json,
        
        PhoneNumber,

        Time
    }
}
