/*
 * Import format for card files: it fixes the format kind to Card, records card type and file
 * extension, and keeps an ImportConfig serialized in the base config string. It can also produce a
 * summary details object from its current values.
 */
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.WebService;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Import.ImportFormat
{
    [DataContract(Namespace = Constants.GarvoDexDataNamespace)]
    public class ImportCardFormat : BaseImportFormat
    {
        /// <summary>
        /// The parameterless constructor creates a new Id and sets the Card kind, but leaves every
        /// other member unset.
        /// </summary>
        public ImportCardFormat()
        {
            Id = Guid.NewGuid();
            ImportFormatType = ImportFormatType.Card;
        }
        public ImportCardFormat(
            Guid companyId,
            ImportCardType importCardType,
            string name,
            string extension,
            UserType userType,
            ImportConfig importConfig = null,
            Dictionary<string, string> description = null,
            Dictionary<string, string> importSettings = null)
            : base(name, companyId, userType, ImportFormatType.Card, description, importSettings)
        {
            ImportCardType = importCardType;
            Extension = extension;
            // The code path is the card type's enum name, so it always follows the card type given
            // here.
            CodePath = importCardType.ToString();
            // Stores the config through the shared base string, which GetImportCardConfig reads
            // back.
            SetImportCardConfig(importConfig);
        }

        public void SetImportCardConfig(ImportConfig importConfig)
            => ImportFormatConfigStr = SerializationHelpers.ToSerializedString(importConfig);

        public ImportConfig GetImportCardConfig()
            => SerializationHelpers.FromSerializedString<ImportConfig>(ImportFormatConfigStr);

        /// <summary>
        /// Built from the current property values on each call, so later changes to the format show
        /// up only in details built afterwards.
        /// </summary>
        public ImportCardDetails GetImportCardDetails()
            => new ImportCardDetails(Name, ImportCardType, Extension, UserType, Id);
    }
}
