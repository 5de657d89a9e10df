/*
 * Response for a single corporate document and the metadata of its attached file. Its only
 * constructor takes four arguments and stores both values as given, null included.
 */
using Bratera.Service;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    public class GetCorporateDocumentResponse : BaseResponse
    {
        [DataMember]
        public NoteDeFraisPortable.Model.CorporateDocument CorporateDocument { get; set; }
        [DataMember]
        public Bratera.Service.Common.BlobMetadata AttachedFile { get; set; }

        public GetCorporateDocumentResponse(ResultCodeEnum code, string message, NoteDeFraisPortable.Model.CorporateDocument corporateDocument, Bratera.Service.Common.BlobMetadata attachedFile) : base(code, message)
        {
            AttachedFile = attachedFile;
            CorporateDocument = corporateDocument;
        }
    }
}
