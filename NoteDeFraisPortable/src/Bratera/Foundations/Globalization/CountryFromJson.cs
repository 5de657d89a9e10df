namespace Bratera.Foundations.Globalization
{
    /// <summary>
    /// A country as listed by CountriesManager: its two-letter code and its name in the manager's language.
    /// </summary>
    public class CountryFromJson
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
