using Bratera.Common.Taxes;
using Bratera.Service.Common;
using System;
using System.ComponentModel;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Expense receipt contract without raw payload data. Supplier_Id and ToReimburse are declared
    /// both here and in IInvoiceLinks, so an implementing class backs each with one property that
    /// satisfies both interfaces.
    /// </summary>
    public interface IInvoiceBaseWithoutRawData : IInvoiceLinks, IWithSyncState, IWithId, IPersistentObject, IWithName, IWithVAT, IWithCurrency, IWithSubStatus, IWithCustomFieldsBase, IWithMissionId
    {
        /// <summary>
        /// Null means no use type has been set on this invoice.
        /// </summary>
        InvoiceUseType? UseType { get; set; }

        /// <summary>
        /// Nullable so a receipt with no amount yet, for example before OCR or manual entry, can be
        /// told apart from one whose amount is zero.
        /// </summary>
        decimal? Value { get; set; }

        /// <summary>
        /// Valeur à rembourser. Construite si toRemiburse à TRUE
        /// </summary>
        decimal? ValueToReimburse { get; set; }

        /// <summary>
        /// Valeur à rembourser calculée automatiquement lors de la création invoice
        /// </summary>
        decimal? ValueToReimburseComputed { get; set; }

        /// <summary>
        /// Taux de remboursement pour ValueToReimburse_
        /// </summary>
        decimal? ReimbursementRate { get; set; }

        /// <summary>
        /// Description de la note
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Id de la mission associée à la note
        /// </summary>
        Guid Mission_Id { get; set; }

        /// <summary>
        /// Date de creation si on a pas la date d'achat
        /// En général quand on recupère un relevé AMEX
        /// et qu'on construit une note
        /// </summary>
        DateTime DateCreation { get; set; }

        /// <summary>
        ///     Version of the bitmap associated to this invoice.
        /// </summary>
        long PhotoVersion { get; set; }

        /// <summary>
        ///     Indicate if there is a bitmap associated to this invoice.
        /// </summary>
        bool HasPhoto { get; set; }

        // Identificateur de la facture, souvent un numero
        string MerchantInvoiceId { get; set; }

        /// <summary>
        ///     Country code ISO 3166-1 alpha-3 (and not alpha-2 if you wonder why the C# NameSpace is
        ///     not the same).
        /// </summary>
        string MerchantCountry { get; set; }

        /// <summary>
        /// Nom de la ville où a eu lieu la dépense
        /// </summary>
        string MerchantCity { get; set; }

        /// <summary>
        /// Code postal de la ville où a eu lieu la dépense 
        /// </summary>
        string MerchantZipCode { get; set; }

        /// <summary>
        /// Adresse du fournisseur indiqué dans le justificatif uploadé
        /// </summary>
        string MerchantAddress { get; set; }

        /// <summary>
        /// Nom du fournisseur indiqué dans le justificatif uploadé
        /// </summary>
        string MerchantName { get; set; }

        /// <summary>
        /// Numéro de TVA du fournisseur indiqué dans le justificatif uploadé
        /// </summary>
        string MerchantVatNumber { get; set; }

        /// <summary>
        ///     Information which idenify the original JSON file read by OCR.
        /// </summary>
        string SignatureInfoStr { get; set; }

        /// <summary>
        /// Name of pdf file in workspace .
        /// </summary>
        string UploadedFileId { get; set; }

        /// <summary>
        /// MD5 hash of the file content in cloud.
        /// </summary>
        string FileHash { get; set; }

        /// <summary>
        /// Nombre de jours dans le cas notes hôtels
        /// </summary>
        decimal? Units { get; set; }

        /// <summary>
        /// Contains the id for fast-research.
        /// </summary>
        int? InvoiceIdShort { get; set; }

        /// <summary>
        /// Invoice state when creating a note.
        /// </summary>
        InvoiceState State { get; set; }

        /// <summary>
        /// Flag to indicate if this note should be reimbursed. (associated with ValueToReimburse property).
        /// </summary>
        bool? ToReimburse { get; set; }

        /// <summary>
        /// id of the invoice from which this credit has been created.
        /// </summary>
        Guid? InvoiceSource_Id { get; set; }

        /// <summary>
        /// id of the credit from which this invoice has been created.
        /// </summary>
        Guid? CreditSource_Id { get; set; }

        /// <summary>
        /// default rate used for autocompletion when creating new invoice.
        /// </summary>
        decimal? DefaultRate { get; set; }

        /// <summary>
        /// Is the note created from an email
        /// </summary>
        bool IsFromEmail { get; set; }

        /// <summary>
        /// This flag is only used to know if an invoice picture comes from UploadFromOCR menu. 
        /// The invoice is not considered as from OCR.
        /// </summary>
        bool IsFromOcr { get; set; }

        /// <summary>
        /// OCR in connect trav case, number of invite in line (1 line = 1 invoice)
        /// </summary>
        int? OcrGuestsNumber { get; set; }

        /// <summary>
        /// From where the note is coming.
        /// </summary>
        InvoiceSource? Source { get; set; }

        /// <summary>
        /// From where the picture had been taken.
        /// </summary>
        PhotoSource? PhotoSource { get; set; }

        /// <summary>
        /// If true, means the note has an email attachement.
        /// </summary>
        bool HasEmailAttachement { get; set; }

        /// <summary>
        /// Null when the expense is not tied to a vehicle.
        /// </summary>
        Guid? Vehicle_Id { get; set; }

        /// <summary>
        /// Nullable, so the three states of billable, not billable and unset stay distinct.
        /// </summary>
        bool? IsBillable { get; set; }

        /// <summary>
        /// Supplementary information related to a category (VAEnse, fitness, ...)
        /// </summary>
        string CategoryExtraDataStr { get; set; }

        /// <summary>
        /// Plain int, so zero rather than null stands for no attached files.
        /// </summary>
        int AttachedFilesCount { get; set; }

        /// <summary>
        /// Type of file associated to the invoice : image(jpg)/pdf.
        /// </summary>
        string FileType { get; set; }

        /// <summary>
        /// Names of people with whom you made the expense.
        /// </summary>
        string CoworkersStr { get; set; }

        /// <summary>
        ///     Indicate the Id for the connect custom field with unique key.
        /// </summary>
        string UniqueExternalKey { get; set; }

        /// <summary>
        /// Redeclares the IInvoiceLinks member with the same type, so a single implementation
        /// satisfies both interfaces.
        /// </summary>
        Guid? Supplier_Id { get; set; }

        /// <summary>
        ///     Subscription purpose for invoice line.
        /// </summary>
        DateTime? SubscriptionStartDate { get; set; }

        /// <summary>
        ///     Subscription purpose for invoice line.
        /// </summary>
        DateTime? SubscriptionEndDate { get; set; }

        /// <summary>
        ///     Subscription purpose for invoice line.
        /// </summary>
        SubscriptionTypeEnum? SubscriptionType { get; set; }

        /// <summary>
        ///     Contains the first OCR read TTC value
        /// </summary>
        decimal? OcrValue { get; set; }

        /// <summary>
        ///     OCR Image original features.
        /// </summary>
        string ImageFeaturesStr { get; set; }

        /// <summary>
        ///     Machine information.
        /// </summary>
        [NotPersisted]
        string ImageFeaturesInfoStr { get; set; }

        /// <summary>
        /// Marked NotPersisted, so the value is not stored with the invoice and has to be set again
        /// after loading.
        /// </summary>
        [NotPersisted]
        bool? HasPendingTransactions { get; set; }

        /// <summary>
        /// Also NotPersisted; pairs with HasPendingTransactions and is null when that flag is
        /// unset.
        /// </summary>
        [NotPersisted]
        DateTime? TransactionPendingEndDate { get; set; }

        /// <summary>
        /// Serialized SiiInformation (data add on spain)
        /// </summary>
        string SIIInformationStr { get; set; }

        /// <summary>
        /// Serialized ItemizationResult
        /// </summary>
        string ItemizationResult { get; set; }
    }
}
