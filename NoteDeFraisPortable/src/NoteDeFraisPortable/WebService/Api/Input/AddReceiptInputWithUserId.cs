/*
 * Extends the receipt data contract with a required user identifier, held as a string, so the
 * receipt travels together with that identifier.
 */
namespace NoteDeFraisPortable.WebService.Api.Input
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddReceiptInputWithUserId : AddReceiptInput
    {
        #region Constructors

        /// <summary>
        /// The base constructor fills name, content and type first; only the identifier is set
        /// here, and it comes before the receipt name in the argument list.
        /// </summary>
        public AddReceiptInputWithUserId(string userId, string receiptName, string receiptContent, string fileType)
            : base(receiptName, receiptContent, fileType)
        {
            this.UserId = userId;
        }

        #endregion
        #region [DataMemeber] AddreceiptInputWithUserId

        /// <summary>
        /// Unique identifier of the user.
        /// </summary>
        [DataMember(IsRequired = true), Description("Unique identifier of the user.")]
        public string UserId { get; set; }

        #endregion
    }
}
