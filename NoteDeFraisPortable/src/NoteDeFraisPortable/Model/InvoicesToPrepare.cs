/*
 * Groups the missions ready to prepare with the invoices set aside, each paired with its problem
 * details. The constructor stores both lists as given.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Constants.ModelNameSpace)]
    public class InvoicesToPrepare
    {
        public InvoicesToPrepare()
        { }

        public InvoicesToPrepare(List<MissionToPrepare> missionsToPrepare, List<InvoiceWithProblemsDetails> invoicesToIgnore)
        {
            MissionToPrepare = missionsToPrepare;
            InvoicesToIgnore = invoicesToIgnore;
        }

        /// <summary>
        /// The explicit name fixes the contract name to "MissionToPrepare", so renaming the
        /// property would not change the serialized name.
        /// </summary>
        [DataMember(Name = "MissionToPrepare")]
        public List<MissionToPrepare> MissionToPrepare
        {
            get;
            set;
        }

        [DataMember]
        public List<InvoiceWithProblemsDetails> InvoicesToIgnore
        {
            get;
            set;
        }
    }
}
