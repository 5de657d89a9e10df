/*
 * Models a partner user account: identity, partner and manager links, role flags, login and
 * lockout tracking, external user type and configuration. The password hash and session ids are
 * kept out of the data contract. Session ids are stored as a JSON dictionary behind get and set
 * methods. A subclass adds a plain password member.
 */
using Bratera.Service.Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
  [DataContract(Namespace = Constantes.XmlNamespaceName)]
  public class PartnerUser : UpdateSettingsInputWithoutConfiguration, IWithId, IPersistentObject, IUserAndLogin, ILogin, IWithConfiguration, ITaggable
  {
    public PartnerUser()
    {
      // New users start in the Active state.
      UserState = UserState.Active;
    }

    [DataMember]
    public Guid Id { get; set; }

    [DataMember]
    public string Mail { get; set; }

    /// <summary>
    /// Excluded from the data contract so the hash is not sent in serialized output.
    /// </summary>
    [IgnoreDataMember]
    public string PasswordHash { get; set; }

    [DataMember]
    public DateTime CreationDate { get; set; }

    [DataMember]
    public Guid Partner_Id { get; set; }

    [DataMember]
    public PartnerUserType UserType { get; set; }

    [DataMember]
    public Guid? Manager_Id { get; set; }

    [DataMember]
    public bool IsTest { get; set; }

    [DataMember]
    public bool? IsSSODisabled { get; set; }

    [DataMember(IsRequired = false)] // Pour éviter les erreurs de désérialisation
    public UserState UserState { get; set; }

    [DataMember]
    public string ExternalLoginProviderStr { get; set; }

    [DataMember]
    public int? InvalidLoginCount { get; set; }

    [DataMember]
    public DateTime? LastInvalidLoginDate { get; set; }

    /// <summary>
    /// Holds a JSON dictionary from int keys to optional dates; read and write it through
    /// GetSessionIds and SetSessionIds.
    /// </summary>
    [IgnoreDataMember]
    public string SessionIdsStr { get; set; }

    [Obsolete("Please do not use this, use GetExternalUserType() instead")]
    [DataMember(IsRequired = false)]
    public ExternalUserType? ExternalUserType { get; set; }

    [DataMember(IsRequired = false, EmitDefaultValue  = false)]
    public bool? AcceptedServiceTerms { get; set; }

    [DataMember]
    public string ConfigurationSettingsStr { get; set; }

    public string FullName
    {
      get
      {
        // If either name part is null, the name is derived from Mail. Empty strings are still
        // joined with a space.
        if (FirstName == null || LastName == null) return UserAndLogin.GetFullNameFromEmail(Mail);

        return FirstName + " " + LastName;
      }
    }

    public bool IsExternalUser()
    {
      // A user is external only when the type is set and differs from the enum's default value.
      return ExternalUserType.HasValue && ExternalUserType.Value != default(Bratera.Service.Common.ExternalUserType);
    }

    public Bratera.Service.Common.ExternalUserType GetExternalUserType()
    {
      // A null ExternalUserType gives the enum's default value.
      return ExternalUserType.GetValueOrDefault();
    }

    public Dictionary<int, DateTime?> GetSessionIds()
    {
      return NoteDeFraisPortable.Helpers.SerializationHelpers.FromSerializedString<Dictionary<int, DateTime?>>(SessionIdsStr, Helpers.SerializationType.JSON);
    }

    public void SetSessionIds(Dictionary<int, DateTime?> sessionIds)
    {
      SessionIdsStr = NoteDeFraisPortable.Helpers.SerializationHelpers.ToSerializedString(sessionIds, Helpers.SerializationType.JSON, false);
    }

    public bool IsAdmin()
    {
      // Checks the Administrator bits as flags, so a combined user type that includes
      // Administrator also counts.
      return (UserType & PartnerUserType.Administrator) == PartnerUserType.Administrator;
    }
  }

  public class ExtendedPartnerUser : PartnerUser
  {
    /// <summary>
    /// Carries a plain password on this subclass only, unlike PasswordHash, which stays out of the
    /// contract.
    /// </summary>
    [DataMember]
    public string Password { get; set; }
  }
}
