/*
 * Carries a keyed text with an optional language and a text type. StringEnumConverter makes
 * Newtonsoft.Json write both enums as names rather than numbers. The constructor defaults TextType
 * to Plain.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bratera.Service.Common.Translator
{
    public class Translation
    {
        public string Key;
        public string Text;
        [JsonConverter(typeof(StringEnumConverter))]
        public Language? Language;
        [JsonConverter(typeof(StringEnumConverter))]
        public TextType TextType;

        public Translation() { }

        public Translation(string key, string text, Language? language, TextType textType = TextType.Plain)
        {
            Key = key;
            Text = text;
            Language = language;
            TextType = textType;
        }
    }

}
