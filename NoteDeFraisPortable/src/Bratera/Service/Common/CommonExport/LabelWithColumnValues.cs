/*
 * Pairs a label with a list of export column or line values as a serialized data contract, with a
 * parameterless constructor and one that sets both members.
 */
using NoteDeFraisPortable.Model;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.CommonExport
{
    [DataContract(Namespace = Constants.GarvoDexDataNamespace)]
    public class LabelWithColumnValues
    {
        public LabelWithColumnValues() { }

        public LabelWithColumnValues(string label, List<ExportInvoiceColumnOrLine> dataContracts)
        {
            Label = label;
            DataContracts = dataContracts;
        }

        [DataMember]
        public string Label { get; set; }
        [DataMember]
        public List<ExportInvoiceColumnOrLine> DataContracts { get; set; }
    }
}
