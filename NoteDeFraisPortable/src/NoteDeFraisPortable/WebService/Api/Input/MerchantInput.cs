using System.Runtime.Serialization;
using System.ComponentModel;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Merchant details of an expense; every field is optional on the wire.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MerchantInput
    {
        /// <summary>
        /// No parameterless constructor is declared, so anything that needs one to create this type
        /// cannot use it; the data contract serializer does not call constructors.
        /// </summary>
        public MerchantInput(string merchantName, string merchantCity, string merchantZipCode, string merchantVatNumber)
        {
            MerchantName = merchantName;
            MerchantCity = merchantCity;
            MerchantZipCode = merchantZipCode;
            MerchantVatNumber = merchantVatNumber;
        }

        /// <summary>
        /// The merchant Name of the expense.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The merchant Name of the expense.")]
        public string MerchantName { get; set; }

        /// <summary>
        ///  The merchant city of the expense.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The merchant city of the expense.")]
        public string MerchantCity { get; set; }

        /// <summary>
        /// The merchant zip code of the expense.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The merchant zip code of the expense.")]
        public string MerchantZipCode { get; set; }

        /// <summary>
        /// The merchant vat number of the expense.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The merchant vat number of the expense.")]
        public string MerchantVatNumber { get; set; }
    }
}
