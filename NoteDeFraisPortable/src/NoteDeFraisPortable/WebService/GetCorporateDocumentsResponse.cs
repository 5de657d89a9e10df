/*
 * Response listing corporate documents with their attached-file metadata, plus a document count
 * fixed by its only constructor.
 */
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    public class GetCorporateDocumentsResponse : BaseResponse
    {
        [DataMember]
        public List<NoteDeFraisPortable.Model.CorporateDocument> CorporateDocuments { get; set; }
        [DataMember]
        public List<Bratera.Service.Common.BlobMetadata> AttachedFiles { get; set; }
        [DataMember]
        public int CorporateDocumentsCount { get; private set; }

        public GetCorporateDocumentsResponse(ResultCodeEnum code, string message, List<NoteDeFraisPortable.Model.CorporateDocument> corporateDocuments, List<Bratera.Service.Common.BlobMetadata> attachedFiles) : base(code, message)
        {
            AttachedFiles = attachedFiles;
            CorporateDocuments = corporateDocuments;
            // Counts documents only, not attached files: a null list gives 0, and five documents
            // give 5 whatever AttachedFiles holds.
            CorporateDocumentsCount = corporateDocuments != null ? corporateDocuments.Count : 0;
        }
    }
}
