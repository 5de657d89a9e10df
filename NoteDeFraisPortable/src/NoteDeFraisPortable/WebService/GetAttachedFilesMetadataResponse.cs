/*
 * Response listing attachment metadata together with a file count. The count has a private setter,
 * so it only changes through a constructor or through deserialization.
 */
using Bratera.Service;
using Bratera.Service.Common;
using Bratera.Foundations.DotNetExtensions;
using System.Collections.Generic;
using Xamarin.Essentials;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class GetAttachedFilesMetadataResponse : BaseResponse
    {
        [DataMember]
        public List<BlobMetadata> AttachedFiles { get; set; }

        [DataMember]
        public int AttachedFilesCount { get; private set; }

        public GetAttachedFilesMetadataResponse(ResultCodeEnum code, string message, List<BlobMetadata> attachedFiles = null) : base(code, message)
        {
            AttachedFiles = attachedFiles;
            // The count follows the list: a null or empty list gives 0, and three entries give 3.
            AttachedFilesCount = !attachedFiles.IsNullOrEmpty() ? attachedFiles.Count : 0;
        }

        /// <summary>
        /// Count-only form: the list stays null, so AttachedFilesCount can be nonzero while no
        /// metadata is attached.
        /// </summary>
        public GetAttachedFilesMetadataResponse(ResultCodeEnum code, string message, int countAttachedFiles) : base(code, message)
        {
            AttachedFilesCount = countAttachedFiles;
        }

        public GetAttachedFilesMetadataResponse()
        {

        }
    }
}
