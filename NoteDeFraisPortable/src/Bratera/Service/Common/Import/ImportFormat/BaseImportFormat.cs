/*
 * Base data-contract record for an import format: identity, owning company, user type, format kind
 * and file details. Description and import settings are kept as serialized strings, and each has a
 * Get/Set pair that converts between the string and a string-to-string dictionary. Card and travel
 * subclasses fill the type-specific members (card type, extension, agency, code path, format
 * config string).
 */
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Import.ImportFormat
{
    [DataContract(Namespace = Constants.GarvoDexDataNamespace)]
    public class BaseImportFormat : IWithId, IWithName, IWithCompanyId
    {
        public BaseImportFormat()
        {
        }

        public BaseImportFormat(
            string name,
            Guid companyId,
            UserType userType,
            ImportFormatType importFormatType,
            Dictionary<string, string> descriptions = null,
            Dictionary<string, string> importSettings = null)
        {
            // Each call to this constructor creates a new Id, so building the same format twice
            // gives two distinct identities.
            Id = Guid.NewGuid();
            Name = name;
            Company_Id = companyId;
            UserType = userType;
            ImportFormatType = importFormatType;
            SetDescription(descriptions);
            SetImportSettings(importSettings);
        }

        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public Guid Company_Id { get; set; }
        [DataMember]
        public ImportFormatType ImportFormatType { get; set; }
        [DataMember]
        public ImportCardType ImportCardType { get; set; }
        [DataMember]
        public string Extension { get; set; }
        /// <summary>
        /// Filled by subclasses with their serialized type-specific configuration; for card formats
        /// it holds the serialized ImportConfig.
        /// </summary>
        [DataMember]
        public string ImportFormatConfigStr { get; set; }
        [DataMember]
        public TravelAgency? TravelAgency { get; set; }
        [DataMember]
        public UserType UserType { get; set; }
        /// <summary>
        /// Subclasses set this to the string form of their card type or travel agency.
        /// </summary>
        [DataMember]
        public string CodePath { get; set; }
        [DataMember]
        public string DescriptionStr { get; set; }
        [DataMember]
        public Guid? Template_Id { get; set; }

        /// <summary>
        /// Reads from DescriptionStr on each call, so edits to the returned dictionary are kept
        /// only after passing it back to SetDescription.
        /// </summary>
        public Dictionary<string, string> GetDescription()
            => SerializationHelpers.FromSerializedString<Dictionary<string, string>>(DescriptionStr);

        public void SetDescription(Dictionary<string, string> description)
            => DescriptionStr = SerializationHelpers.ToSerializedString(description);

        [DataMember]
        public string ImportSettingsStr { get; set; }

        public Dictionary<string, string> GetImportSettings()
            => SerializationHelpers.FromSerializedString<Dictionary<string, string>>(ImportSettingsStr);

        /// <summary>
        /// Overwrites ImportSettingsStr entirely; there is no merge with earlier settings.
        /// </summary>
        public void SetImportSettings(Dictionary<string, string> importSettings)
            => ImportSettingsStr = SerializationHelpers.ToSerializedString(importSettings);
    }
}
