/*
 * Sort keys written to JSON by name with explicit values; 3 is skipped, so
 * InvoiceDateOrCreationDate is 4.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace NoteDeFraisPortable.Model
{
    [JsonConverter( typeof( Newtonsoft.Json.Converters.StringEnumConverter ) )]
    public enum TypeToOrderBy
    {
        None = 0,
        PayementInstruments = 1,
        LineIndex = 2,
        InvoiceDateOrCreationDate = 4,
        MissionShortId = 5,
        InvoiceOrAttachedFile = 6
    }
}
