/*
 * Request describing which invoice to duplicate and whether to copy its photo and attachments,
 * with optional invoice date, mileage start period and invoice state values.
 */
using NoteDeFraisPortable.Model;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class InvoiceToDuplicateInput
    {
        /// <summary>
        /// Sets DuplicatePhoto to true to match the other constructor's default, while attachments
        /// default to false. Json.NET runs this constructor, but DataContractSerializer does not,
        /// so under that serializer the flag keeps whatever the payload holds.
        /// </summary>
        public InvoiceToDuplicateInput()
        {
            DuplicatePhoto = true;
        }

        public InvoiceToDuplicateInput(Guid invoiceId, bool duplicatePhoto = true, bool duplicateAttachements = false, DateTime? invoiceDate = null, DateTime? mileageStartPeriod = null, InvoiceState? invoiceState = null)
        {
            InvoiceId = invoiceId;
            DuplicatePhoto = duplicatePhoto;
            DuplicateAttachements = duplicateAttachements;
            InvoiceDate = invoiceDate;
            MileageStartPeriod = mileageStartPeriod;
            InvoiceState = invoiceState;
        }

        [DataMember]
        public Guid InvoiceId { get; set; }
        [DataMember]
        public bool DuplicatePhoto { get; set; }
        [DataMember]
        public bool DuplicateAttachements { get; set; }
        [DataMember]
        public DateTime? InvoiceDate { get; set; }
        [DataMember]
        public DateTime? MileageStartPeriod { get; set; }
        [DataMember]
        public InvoiceState? InvoiceState { get; set; }
    }
}
