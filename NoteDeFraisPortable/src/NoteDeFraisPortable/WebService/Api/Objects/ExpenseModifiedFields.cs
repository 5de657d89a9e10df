using System;

namespace NoteDeFraisPortable.WebService.Api.Objects
{
    /// <summary>
    /// Fields of an expense that a change touched; several can be set at once.
    /// </summary>
    [Flags]
    public enum ExpenseModifiedFields
    {
        ExpenseName = 1,
        ExpenseCategory = 2,
        ExpenseDate = 4,
        ExpenseDescription = 8,
        ExpensePaymentInstrument = 16,
        ExpenseProject = 32,
        ExpenseValue = 64
    }
}
