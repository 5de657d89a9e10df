/*
 * Shape of a language record read from JSON: code and name.
 */
namespace Bratera.Foundations.Globalization
{
    public class LanguageFromJson
    {
        public string code { get; set; }
        public string name { get; set; }
    }
}
