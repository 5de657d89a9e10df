/*
 * Groups one FieldState per configurable expense-form field, so a whole form's field setup
 * serializes as a single data contract object.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The state of each configurable field of an expense form, one member a field (the keys of a
    /// category's stored field states).
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class FieldsState
    {
        /// <summary>
        /// Every member is a plain DataMember, so an unset field state is written as null rather
        /// than left out.
        /// </summary>
        [DataMember]
        public FieldState AttachedFiles { get; set; }

        [DataMember]
        public FieldState InvoiceCountry { get; set; }

        [DataMember]
        public FieldState InvoiceDate { get; set; }

        [DataMember]
        public FieldState InvoiceDescription { get; set; }

        [DataMember]
        public FieldState InvoiceHasCoworkers { get; set; }

        [DataMember]
        public FieldState InvoiceImage { get; set; }

        [DataMember]
        public FieldState InvoiceMerchantAddress { get; set; }

        [DataMember]
        public FieldState InvoiceMerchantName { get; set; }

        [DataMember]
        public FieldState InvoicePaymentInstrument { get; set; }

        [DataMember]
        public FieldState InvoiceTips { get; set; }

        [DataMember]
        public FieldState InvoiceTitle { get; set; }

        [DataMember]
        public FieldState InvoiceUnits { get; set; }

        [DataMember]
        public FieldState InvoiceVAT { get; set; }

        [DataMember]
        public FieldState MileageDepartureAndArrival { get; set; }

        [DataMember]
        public FieldState MileageWorkHomeDistance { get; set; }

        /// <summary>
        /// Data contract members without an Order are serialized in alphabetical order, so the
        /// position of this member in the class does not set its place in the output.
        /// </summary>
        [DataMember]
        public FieldState InvoiceMerchantVatNumber { get; set; }
    }
}
