namespace Bratera.Foundations.ExchangeRates.Models
{
    /// <summary>
    /// Outcome of a currency conversion: the converted amount when it succeeded.
    /// </summary>
    public class ConversionResult
    {
        public enum ConversionResultState
        {
            Success,
            Failure
        }

        public ConversionResultState State { get; set; }

        public decimal Result { get; set; }
    }
}
