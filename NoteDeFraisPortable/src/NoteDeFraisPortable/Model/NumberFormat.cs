/*
 * Number display formats that Newtonsoft writes as names. After the explicit 0 to 3, the rest
 * continue from Rate = 4 to WithoutDecimal = 14.
 */
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    [JsonConverter( typeof( Newtonsoft.Json.Converters.StringEnumConverter ) )]
    public enum NumberFormat
    {
        Default = 0,
        Centimes = 1,
        Millieme = 2,
        CentimeWithSign = 3,
        Rate,
        TwoNumbers,
        ThreeNumbers,
        FourNumbers,
        FiveNumbers,
        FormatTwoDigit,
        FormatThreeDigit,
        FormatFourDigit,
        FormatFiveDigit,
        Millionth,
        WithoutDecimal
    }
}
