/*
 * Lists monthly payment volume bands; their numeric order does not follow the amounts.
 */
namespace Bratera.Service.Common.Model.Payment
{
    public enum SwanMonthlyPaymentVolume
    {
        Between10000And50000,
        Between50000And100000,
        LessThan10000,
        MoreThan100000
    }
}
