/*
 * Three-valued choice code, with Positive as the zero default.
 */
namespace Bratera.Mobile
{
    public enum RateChoiceCode
    {
        Positive,
        Negative,
        Neutral
    }
}
