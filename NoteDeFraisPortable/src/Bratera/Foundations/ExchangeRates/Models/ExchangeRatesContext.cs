namespace Bratera.Foundations.ExchangeRates.Models
{
    /// <summary>
    /// The user's local currency and country, and the kind of amount, under which a rate is looked up.
    /// </summary>
    public class ExchangeRatesContext
    {
        public ExchangeRatesContext(string localCurrency, string localCountry, ExchangeRateElementType elementType)
        {
            LocalCurrency = localCurrency;
            LocalCountry = localCountry;
            ElementType = elementType;
        }

        public string LocalCurrency { get; }

        public string LocalCountry { get; }

        public ExchangeRateElementType ElementType { get; }
    }
}
