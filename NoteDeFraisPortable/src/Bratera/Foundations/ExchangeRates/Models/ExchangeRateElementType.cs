namespace Bratera.Foundations.ExchangeRates.Models
{
    /// <summary>
    /// Kind of amount an exchange rate is looked up for.
    /// </summary>
    public enum ExchangeRateElementType
    {
        Unitary,
        Daily,
        Perdiem
    }
}
