/*
 * Exposes an invoice's raw OCR result as one string property.
 */
namespace NoteDeFraisPortable.Model.DB
{
    public interface IInvoiceRawData
    {
        string RawOcrResult { get; set; }
    }
}
