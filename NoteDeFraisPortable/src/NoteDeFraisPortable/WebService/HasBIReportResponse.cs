/*
 * Response reporting whether a BI report was found, as one flag set by the three-argument
 * constructor. The empty constructor leaves the flag false.
 */
using Bratera.Service;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class HasBIReportResponse : BaseResponse
    {
        public HasBIReportResponse()
        {
        }

        public HasBIReportResponse(ResultCodeEnum code, string message, bool isBIReportFound) : base(code, message)
        {
            IsBIReportFound = isBIReportFound;
        }

        [DataMember]
        public bool IsBIReportFound { get; set; }
    }
}
