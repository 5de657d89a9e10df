/*
 * Company-owned export format: adds a company identifier and an optional creation date to the
 * BaseExportFormat members, in the shared data contract namespace.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExportFormat : BaseExportFormat, IWithLastChangedBy, IExportFormatPublicApi
    {
        public ExportFormat()
        {

        }

        [DataMember]
        public Guid Company_Id { get; set; }
        [DataMember]
        public DateTime? CreationDate { get; set; }

    }
}
