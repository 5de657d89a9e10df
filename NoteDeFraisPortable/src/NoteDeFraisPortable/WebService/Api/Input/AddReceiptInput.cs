/*
 * Carries one receipt file as a data contract: its name, its base64 content and its file type, and
 * all three are marked required. The only constructor takes the three values and copies each into
 * its member, so an instance can't be built without them.
 */
namespace NoteDeFraisPortable.WebService.Api.Input
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddReceiptInput
    {
        #region Constructors

        /// <summary>
        /// Parameters come in the order name, content, type, which differs from the order of
        /// assignment below; callers passing positional arguments must follow this order.
        /// </summary>
        public AddReceiptInput(string receiptName, string receiptContent, string fileType)
        {
            this.ReceiptContent = receiptContent;
            this.ReceiptName = receiptName;
            this.FileType = fileType;
        }

        #endregion
        #region [DataMemeber] AddreceiptInput

        /// <summary>
        /// Content of the receipt on base64.
        /// </summary>
        [DataMember(IsRequired = true), Description("Content of the receipt on base64.")]
        public string ReceiptContent { get; set; }
        
        /// <summary>
        /// Name of the receipt.
        /// </summary>
        [DataMember(IsRequired = true), Description("Name of the receipt.")]
        public string ReceiptName { get; set; }

        /// <summary>
        /// File type : jpeg, pdf, png.
        /// </summary>
        [DataMember(IsRequired = true), Description("File type : jpeg, pdf, png.")]
        public string FileType { get; set; }

        #endregion
    }
}
