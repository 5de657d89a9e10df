using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// A user together with the login fields of the same person (mail, test flag, sessions ...).
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserAndLogin : User, IUserAndLogin, ILogin
    {
        [DataMember]
        public string Mail { get; set; }

        [IgnoreDataMember]
        public string PasswordHash { get; set; }

        [DataMember]
        public bool IsTest { get; set; }

        [DataMember(IsRequired = false)]
        public int? InvalidLoginCount { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime? LastInvalidLoginDate { get; set; }

        [IgnoreDataMember]
        public string SessionIdsStr { get; set; }

        [DataMember(IsRequired = false)]
        public bool? IsSSODisabled { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? PasswordExpirationDate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string SocialAuthStr { get; set; }

        [DataMember(IsRequired = false)]
        public long SyncVersion { get; set; }

        [DataMember(IsRequired = false)]
        public long ConfigSyncVersion { get; set; }

        /// <summary>
        /// "First Last", or the local part of Mail when either name part is missing.
        /// </summary>
        public string FullName
        {
            get
            {
                if (FirstName == null || LastName == null)
                    return GetFullNameFromEmail(Mail);

                return FirstName + " " + LastName;
            }
        }

        public Dictionary<int, DateTime?> GetSessionIds() => SerializationHelpers.FromSerializedString<Dictionary<int, DateTime?>>(SessionIdsStr, SerializationType.Json);

        /// <summary>
        /// The version to give to an element changed now: one past the user's last sync version.
        /// </summary>
        public long GetNextSyncVersion()
        {
            return SyncVersion + 1;
        }

        /// <summary>
        /// True when the given user is this user's manager.
        /// </summary>
        public bool IsOwnerManager(Guid userId)
        {
            return Manager_Id.HasValue && Manager_Id.Value == userId;
        }

        /// <summary>
        /// True when the given user is this user's reviewer.
        /// </summary>
        public bool IsReviewer(Guid userId)
        {
            return Reviewer_Id.HasValue && Reviewer_Id.Value == userId;
        }

        public bool IsPartnerExternalUser()
        {
            return ExternalUserType == Bratera.Service.Common.ExternalUserType.FromPartner;
        }
    }
}
