/*
 * Pairs a read-only temporary picture file with a settable target invoice.
 */
using Java.IO;
using NoteDeFraisPortable.Model;

namespace com.quadeVo
{
    public interface ICameraResultHandler
    {
        File InvoiceTempPicture { get; }

        Invoice InvoiceToAttachPictureTo { get; set; }
    }
}
