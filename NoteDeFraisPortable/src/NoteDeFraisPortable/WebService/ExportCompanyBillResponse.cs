/*
 * Result of exporting a company bill. It holds the BaseResponse code, message and details, the
 * exported file's URL, name and extension, and an optional bill amount, revenue and id. It repeats
 * the file fields of ExportMissionResponse without deriving from it, so it cannot be passed where
 * that type is expected.
 */
using Bratera.Service;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExportCompanyBillResponse : BaseResponse
    {
        [JsonConstructor]
        public ExportCompanyBillResponse()
        {

        }

        /// <summary>
        /// The optional arguments are positional in this order, so fileName comes last, after
        /// billRevenue. Any bill value that is not supplied stays null.
        /// </summary>
        public ExportCompanyBillResponse(ResultCodeEnum code, string message, string resultFileUrl = null, string resultFileExtension = null, string details = null, decimal? billAmount = null, Guid? billId = null, decimal? billRevenue = null, string fileName = null)
            : base(code, message, details)
        {
            ResultFileUrl = resultFileUrl;
            FileName = fileName;
            ResultFileExtension = resultFileExtension;
            BillAmount = billAmount;
            BillRevenue = billRevenue;
            BillId = billId;
        }

        [DataMember]
        public string ResultFileUrl { get; set; }

        [DataMember]
        public string ResultFileExtension { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = true)]
        public decimal? BillAmount { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = true)]
        public Guid? BillId { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = true)]
        public decimal? BillRevenue { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = true)]
        public string FileName { get; set; }
    }
}
