namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Expense receipt contract shared by invoices and the elements built from them.
    /// </summary>
    public interface IInvoiceBase : IInvoiceBaseWithoutRawData
    {
    }
}
