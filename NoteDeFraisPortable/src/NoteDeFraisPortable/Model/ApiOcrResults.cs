using System;
using System.Runtime.Serialization;

using Bratera.Foundations.Globalization;
using PCLStorage;

using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Stored result of reading one receipt file. The contract namespace is part of the serialized
    /// form, and changing it breaks reading data already stored.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ApiOcrResults : IWithId, IPersistentObject
    {

        #region constructors

        public ApiOcrResults()
        {
            
        }

        /// <param name="id">id of the ApiOCRResult (Guid)</param>
        /// <param name="fileId">id of the FileRecord (Guid)</param>
        /// <param name="userMail">UserMail</param>
        /// <param name="dateCreation">Date of creation of this ApiOCRResult</param>
        /// <param name="filetype">string type of the file</param>
        /// <param name="userId">id of the current user</param>
        public ApiOcrResults(Guid id, Guid fileId, string userMail, DateTime dateCreation, string filetype, string userId, string signatureInfoStr, string fileHash, string uploadedFileId)
        {
            Id = id;
            File_Id = fileId;
            UserMail = userMail;
            DateCreation = dateCreation;
            FileType = filetype;
            SignatureInfoStr = signatureInfoStr;
            FileHash = fileHash;
            UploadedFileId = uploadedFileId;
            UserId = userId;
        }

        /// <param name="id">id of the ApiOcrResult (guid)</param>
        /// <param name="fileId">Id of the fileRecord (guid)</param>
        /// <param name="userMail">Email adress of the current user</param>
        /// <param name="currency">currency used</param>
        /// <param name="date">Date of the invoice/receipt</param>
        /// <param name="dateCreation">Date of the creation</param>
        /// <param name="merchantCountry">country of the merchant</param>
        /// <param name="merchantName">name of the merchant</param>
        /// <param name="merchantCity">city of the merchant</param>
        /// <param name="merchantZipCode">zipcode of the merchant</param>
        /// <param name="primitiveCategory">etiquette of category</param>
        /// <param name="value">amount fot the expense</param>
        /// <param name="vatStr">vat</param>
        /// <param name="rawOcrResult">extracted text of the image</param>
        public ApiOcrResults(Guid id, Guid fileId, string userMail, decimal? value, string vatStr, string currency, string merchantCountry, DateTime? date, string rawOcrResult, DateTime dateCreation, string merchantName, string merchantCity, string merchantZipCode, string merchantAddress, string merchantInvoiceId, string primitiveCategory, string clientName, string filetype, string userId, string signatureInfoStr, string fileHash, string uploadedFileId)
        {
            Id = id;
            File_Id = fileId;
            UserMail = userMail;
            Value = value;
            VATStr = vatStr;
            Currency = currency;
            MerchantCountry = merchantCountry;
            Date = date;
            RawOcrResult = rawOcrResult;
            DateCreation = dateCreation;
            MerchantName = merchantName;
            MerchantAddress = merchantAddress;
            MerchantCity = merchantCity;
            MerchantZipCode = merchantZipCode;
            MerchantInvoiceId = merchantInvoiceId;
            PrimitiveCategory = primitiveCategory;
            ClientName = clientName;
            FileType = filetype;
            SignatureInfoStr = signatureInfoStr;
            FileHash = fileHash;
            UploadedFileId = uploadedFileId;
            UserId = userId;
        }
        #endregion

        #region Properties
        
        #region Usage

        /// <summary>
        /// the guid of the ApiOcrResult
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// the guid of the fileRecord
        /// </summary>
        [DataMember]
        public Guid File_Id { get; set; }

        /// <summary>
        /// The category detected
        /// </summary>
        [DataMember]
        public string PrimitiveCategory { get; set; }

        /// <summary>
        /// Email of the user who owns the file.
        /// </summary>
        [DataMember]
        public string UserMail { get; set; }

        /// <summary>
        /// Amount read from the receipt. Null means no amount was found, which is not the same as
        /// zero.
        /// </summary>
        [DataMember]
        public decimal? Value { get; set; }

        /// <summary>
        /// The VAT as a string (to show to the user)
        /// </summary>
        [DataMember]
        public string VATStr { get; set; }

        /// <summary>
        /// The currency detected
        /// </summary>
        [DataMember]
        public string Currency { get; set; }

        /// <summary>
        /// The merchant's country detected
        /// </summary>
        [DataMember]
        public string MerchantCountry { get; set; }

        /// <summary>
        ///  The date of the invoice/receipt
        /// </summary>
        [DataMember]
        public DateTime? Date { get; set; }

        /// <summary>
        /// Full text read from the image, kept alongside the parsed fields.
        /// </summary>
        [DataMember]
        public string RawOcrResult { get; set; }

        /// <summary>
        /// When this record was made, not the receipt date. It is never null.
        /// </summary>
        [DataMember]
        public DateTime DateCreation { get; set; }

        [DataMember]
        public string MerchantName { get; set; }

        [DataMember]
        public string MerchantCity { get; set; }

        /// <summary>
        /// Invoice number printed by the merchant.
        /// </summary>
        [DataMember]
        public string MerchantInvoiceId{ get; set; }

        [DataMember]
        public string MerchantZipCode { get; set; }

        [DataMember]
        public string MerchantAddress { get; set; }

        /// <summary>
        /// Customer name found on the receipt.
        /// </summary>
        [DataMember]
        public string ClientName { get; set; }

        /// <summary>
        /// JSON text holding corrected values. It is set by neither constructor.
        /// </summary>
        [DataMember]
        public string CorrectValuesJsonStr { get; set; }

        /// <summary>
        /// File type string as given when the record is made.
        /// </summary>
        [DataMember]
        public string FileType { get; set; }

        /// <summary>
        /// The signature infos as a string
        /// </summary>
        [DataMember]
        public string SignatureInfoStr { get; set; }

        /// <summary>
        /// The id of the user
        /// </summary>
        [DataMember]
        public string UserId { get; set; }

        /// <summary>
        /// The id of the uploaded file
        /// </summary>
        [DataMember]
        public string UploadedFileId { get; set; }

        /// <summary>
        /// The hash of the local file
        /// </summary>
        [DataMember]
        public string FileHash { get; set; }
        #endregion

        #endregion
    }
}
