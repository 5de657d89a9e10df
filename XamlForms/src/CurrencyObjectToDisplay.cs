using System.Collections.Generic;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// A currency as a row of the currency selector: its code, its name (or a country's name) in
    /// the user's language, and a flag.
    /// </summary>
    public class CurrencyObjectToDisplay
    {
        /// <param name="localizedNames">Names by language code; English is used when the language is missing.</param>
        public CurrencyObjectToDisplay(string language, string code, Dictionary<string, string> localizedNames, ImageSource flag)
        {
            Code = code;
            Name = localizedNames == null ? code
                : localizedNames.TryGetValue(language ?? string.Empty, out var name) ? name
                : localizedNames.TryGetValue("en", out var englishName) ? englishName : code;
            Flag = flag;
        }

        public string Code { get; }

        public string Name { get; }

        public ImageSource Flag { get; }
    }
}
