/*
 * Delegated-access relation enriched with the identity of both sides, the owner and the
 * beneficiary user. Four of these fields are export and import columns, in this order: owner mail,
 * owner pay id, beneficiary mail and beneficiary pay id. Names, language, mail alias, the
 * read-only flag and the configuration text are carried along without column settings.
 */
using System.Runtime.Serialization;
using Bratera.Service.Common.ModelExtensions;
using NoteDeFraisPortable.Model.Integrations.Imports;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.Model
{
  public class ExtendedDelegatedUser : UserDelegatedRelation, IDelegatedAccessPublicAPI, IWithConfiguration
  {
    public ExtendedDelegatedUser()
    {

    }

    [DataMember]
    public string OwnerFirstName { get; set; }

    [DataMember]
    public string OwnerLastName { get; set; }

    /// <summary>
    /// Imported as a mail-typed column headed OwnerMail; its Order of 1 places it first among this
    /// type's exported columns.
    /// </summary>
    [DataMember]
    [ColumnSettings(ImportColumnType.Mail, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "GenExport.DelegatedUser.OwnerMail", new[] { "OwnerMail" }, DescriptionKey = "GenExport.DelegatedUser.OwnerMail.Description")]
    [ExportableProperty("GenExport.DelegatedUser.OwnerMail", 1)]
    public string OwnerMail { get; set; }
    
    [DataMember]
    [ColumnSettings(ImportColumnType.String, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "GenExport.DelegatedUser.OwnerPayId", new[] { "OwnerPayId" }, DescriptionKey = "GenExport.DelegatedUser.OwnerPayId.Description")]
    [ExportableProperty("GenExport.DelegatedUser.OwnerPayId", 2)]
    public string OwnerPayId { get; set; }
    
    [DataMember]
    public string UserFirstName { get; set; }

    [DataMember]
    public string UserLastName { get; set; }

    /// <summary>
    /// The User* properties describe the beneficiary side, so this mail is exported and imported
    /// under the BeneficiaryMail header and parsed as a mail.
    /// </summary>
    [DataMember]
    [ColumnSettings(ImportColumnType.Mail, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "GenExport.DelegatedUser.BeneficiaryMail", new[] { "BeneficiaryMail" }, DescriptionKey = "GenExport.DelegatedUser.BeneficiaryMail.Description")]
    [ExportableProperty("GenExport.DelegatedUser.BeneficiaryMail", 3)]
    public string UserMail { get; set; }
    
    /// <summary>
    /// Exported third-to-last as order 4 under the BeneficiaryPayId header, read as plain text on
    /// import.
    /// </summary>
    [DataMember]
    [ColumnSettings(ImportColumnType.String, false, false, "-", null, PlatformTypes.Backend | PlatformTypes.Web, "GenExport.DelegatedUser.BeneficiaryPayId", new[] { "BeneficiaryPayId" }, DescriptionKey = "GenExport.DelegatedUser.BeneficiaryPayId.Description")]
    [ExportableProperty("GenExport.DelegatedUser.BeneficiaryPayId", 4)]
    public string UserPayId { get; set; }

    [DataMember]
    public string UserLanguage { get; set; }

    [DataMember]
    public string UserMailAlias { get; set; }


    [DataMember]
    public bool IsReadOnly { get; set; }

    [DataMember]
    public string ConfigurationSettingsStr { get; set; }
  }
}
