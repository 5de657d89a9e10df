/*
 * Lists post-processing steps for export values; Json.NET writes them as member names such as
 * "AbsValue", not numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bratera.Service.Common.Model.Integrations.Exports
{
    [JsonConverter(typeof(StringEnumConverter))]
    // ReSharper disable once InconsistentNaming
    public enum PostProcessingMethod
    {
        AbsValue,
        ToUpperCase,
        ToLowerCase,
    }
}
