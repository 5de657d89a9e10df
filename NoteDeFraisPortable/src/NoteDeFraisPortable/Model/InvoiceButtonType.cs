/*
 * Button modes for an invoice, in which Delete and Save are aliases sharing values 1 and 2.
 */
namespace NoteDeFraisPortable.Model
{
    public enum InvoiceButtonType
    {
        ReadOnly,
        Deletable,
        Editable,
        Delete = Deletable,
        Save = Editable,
    }
}
