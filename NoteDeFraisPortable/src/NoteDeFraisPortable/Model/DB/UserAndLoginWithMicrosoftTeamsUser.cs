/*
 * Extends UserAndLogin with the Teams connection fields of MicrosoftTeamsUser, so one object holds
 * a user's account data and Teams session. Both non-empty constructors set the five Teams fields
 * first, then copy UserAndLogin properties one by one from the given object. They differ only in
 * whether the Teams values come from a MicrosoftTeamsUser or from separate arguments. IsLoggedIn
 * reads only the Teams fields. Because the copy is written out by hand, a property added to
 * UserAndLogin stays at its default here unless both copy lists gain a line for it.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;

namespace NoteDeFraisPortable.Model.DB
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserAndLoginWithMicrosoftTeamsUser : UserAndLogin
    {
        /// <summary>
        /// Leaves both the inherited user fields and the Teams fields at their defaults.
        /// </summary>
        public UserAndLoginWithMicrosoftTeamsUser()
        {
        }

        /// <summary>
        /// Dereferences both arguments, so neither may be null. The Teams values come from the
        /// MicrosoftTeamsUser record, including a LastConnectionEndDateTime that may be null and
        /// then decides IsLoggedIn.
        /// </summary>
        public UserAndLoginWithMicrosoftTeamsUser(UserAndLogin userAndLogin, MicrosoftTeamsUser microsoftTeamsUser)
        {
            ConversationId = microsoftTeamsUser.ConversationId;
            ServiceUrl = microsoftTeamsUser.ServiceUrl;
            PublicApiToken = microsoftTeamsUser.PublicApiToken;
            LastConnectionStartDateTime = microsoftTeamsUser.LastConnectionStartDateTime;
            LastConnectionEndDateTime = microsoftTeamsUser.LastConnectionEndDateTime;

            // Copy properties from UserAndLogin
            Id = userAndLogin.Id;
            // This copy list matches the one in the other constructor line for line. A change to
            // one needs the same change in the other, or the two ways of building this object will
            // give different results.
            Mail = userAndLogin.Mail;
            MailAlias = userAndLogin.MailAlias;
            PayId = userAndLogin.PayId;
            PayId2 = userAndLogin.PayId2;
            PayId3 = userAndLogin.PayId3;
            PayId4 = userAndLogin.PayId4;
            PayId5 = userAndLogin.PayId5;
            PayId6 = userAndLogin.PayId6;
            CreationDate = userAndLogin.CreationDate;
            CanCreateCategories = userAndLogin.CanCreateCategories;
            Company_Id = userAndLogin.Company_Id;
            Currency = userAndLogin.Currency;
            Manager_Id = userAndLogin.Manager_Id;
            Login_Id = userAndLogin.Id;
            UserType = userAndLogin.UserType;
            AccessControlConfigurationsStr = userAndLogin.AccessControlConfigurationsStr;
            Address = userAndLogin.Address;
            ZipCode = userAndLogin.ZipCode;
            PhoneNumber = userAndLogin.PhoneNumber;
            FaxNumber = userAndLogin.FaxNumber;
            IsTest = userAndLogin.IsTest;
            SyncVersion = userAndLogin.SyncVersion;
            UserState = userAndLogin.UserState;
            ExternalLoginProviderStr = userAndLogin.ExternalLoginProviderStr;
            LastInvalidLoginDate = userAndLogin.LastInvalidLoginDate;
            LocalCurrency = userAndLogin.LocalCurrency;
            LocalCountry = userAndLogin.LocalCountry;
            Vendor = userAndLogin.Vendor;
            JobTitle = userAndLogin.JobTitle;
            MileageConfigurationsStr = userAndLogin.MileageConfigurationsStr;
            ConfigSyncVersion = userAndLogin.ConfigSyncVersion;
            SessionIdsStr = userAndLogin.SessionIdsStr;
            IsTest = userAndLogin.IsTest;
            ExternalUserType = userAndLogin.ExternalUserType;
            Reviewer_Id = userAndLogin.Reviewer_Id;
            FirstName = userAndLogin.FirstName;
            LastName = userAndLogin.LastName;
            Language = userAndLogin.Language;
            CountryCode = userAndLogin.CountryCode;
            ConfigurationSettingsStr = userAndLogin.ConfigurationSettingsStr;
            PasswordHash = userAndLogin.PasswordHash;
            UseGps = userAndLogin.UseGps;
            IKRates_Id = userAndLogin.IKRates_Id;
            PerDiemConfiguration_Id = userAndLogin.PerDiemConfiguration_Id;
            PerdiemGroupId = userAndLogin.PerdiemGroupId;
            IsTOSSigned = userAndLogin.IsTOSSigned;
            ExtraData = userAndLogin.ExtraData;
            ConfigurationSettings_Id = userAndLogin.ConfigurationSettings_Id;
            IsSSODisabled = userAndLogin.IsSSODisabled;
            SocialAuthStr = userAndLogin.SocialAuthStr;
            PasswordExpirationDate = userAndLogin.PasswordExpirationDate;
        }

        /// <summary>
        /// Builds the same object without a MicrosoftTeamsUser, for callers that hold the Teams
        /// values separately. lastConnectionEndDateTime has no default here, so it must be passed,
        /// even as null.
        /// </summary>
        public UserAndLoginWithMicrosoftTeamsUser(UserAndLogin userAndLogin, string conversationId, string serviceUrl,
            string publicApiToken, DateTime lastConnectionStartDateTime, DateTime? lastConnectionEndDateTime)
        {
            // The Teams values are taken with no null checks, so IsLoggedIn reports false whenever
            // any of the three strings is passed as null.
            ConversationId = conversationId;
            ServiceUrl = serviceUrl;
            PublicApiToken = publicApiToken;
            LastConnectionStartDateTime = lastConnectionStartDateTime;
            LastConnectionEndDateTime = lastConnectionEndDateTime;

            // Copy properties from UserAndLogin
            Id = userAndLogin.Id;
            Mail = userAndLogin.Mail;
            MailAlias = userAndLogin.MailAlias;
            PayId = userAndLogin.PayId;
            PayId2 = userAndLogin.PayId2;
            PayId3 = userAndLogin.PayId3;
            PayId4 = userAndLogin.PayId4;
            PayId5 = userAndLogin.PayId5;
            PayId6 = userAndLogin.PayId6;
            CreationDate = userAndLogin.CreationDate;
            CanCreateCategories = userAndLogin.CanCreateCategories;
            Company_Id = userAndLogin.Company_Id;
            Currency = userAndLogin.Currency;
            Manager_Id = userAndLogin.Manager_Id;
            Login_Id = userAndLogin.Id;
            UserType = userAndLogin.UserType;
            AccessControlConfigurationsStr = userAndLogin.AccessControlConfigurationsStr;
            Address = userAndLogin.Address;
            ZipCode = userAndLogin.ZipCode;
            PhoneNumber = userAndLogin.PhoneNumber;
            FaxNumber = userAndLogin.FaxNumber;
            IsTest = userAndLogin.IsTest;
            SyncVersion = userAndLogin.SyncVersion;
            UserState = userAndLogin.UserState;
            ExternalLoginProviderStr = userAndLogin.ExternalLoginProviderStr;
            LastInvalidLoginDate = userAndLogin.LastInvalidLoginDate;
            LocalCurrency = userAndLogin.LocalCurrency;
            LocalCountry = userAndLogin.LocalCountry;
            Vendor = userAndLogin.Vendor;
            JobTitle = userAndLogin.JobTitle;
            MileageConfigurationsStr = userAndLogin.MileageConfigurationsStr;
            ConfigSyncVersion = userAndLogin.ConfigSyncVersion;
            SessionIdsStr = userAndLogin.SessionIdsStr;
            IsTest = userAndLogin.IsTest;
            ExternalUserType = userAndLogin.ExternalUserType;
            Reviewer_Id = userAndLogin.Reviewer_Id;
            FirstName = userAndLogin.FirstName;
            LastName = userAndLogin.LastName;
            Language = userAndLogin.Language;
            CountryCode = userAndLogin.CountryCode;
            ConfigurationSettingsStr = userAndLogin.ConfigurationSettingsStr;
            PasswordHash = userAndLogin.PasswordHash;
            UseGps = userAndLogin.UseGps;
            IKRates_Id = userAndLogin.IKRates_Id;
            PerDiemConfiguration_Id = userAndLogin.PerDiemConfiguration_Id;
            PerdiemGroupId = userAndLogin.PerdiemGroupId;
            IsTOSSigned = userAndLogin.IsTOSSigned;
            ExtraData = userAndLogin.ExtraData;
            ConfigurationSettings_Id = userAndLogin.ConfigurationSettings_Id;
            IsSSODisabled = userAndLogin.IsSSODisabled;
            SocialAuthStr = userAndLogin.SocialAuthStr;
            PasswordExpirationDate = userAndLogin.PasswordExpirationDate;
        }

        /// <summary>
        /// The five Teams properties repeat those of MicrosoftTeamsUser with the same names and
        /// types, but this class adds no User_Id of its own.
        /// </summary>
        [DataMember]
        public string ConversationId { get; set; }

        [DataMember]
        public string ServiceUrl { get; set; }

        [DataMember]
        public string PublicApiToken { get; set; }

        /// <summary>
        /// Start of the latest Teams connection; IsLoggedIn does not read it.
        /// </summary>
        [DataMember]
        public DateTime LastConnectionStartDateTime { get; set; }

        /// <summary>
        /// Null means the latest Teams connection has not ended, and any value makes IsLoggedIn
        /// false.
        /// </summary>
        [DataMember]
        public DateTime? LastConnectionEndDateTime { get; set; }

        /// <summary>
        /// True only when ConversationId, PublicApiToken and ServiceUrl are all non-null and no
        /// connection end time is recorded. Example: with all three strings set and
        /// LastConnectionEndDateTime null, it gives true; set an end time or clear the token, and
        /// it gives false. It does not check whether the strings are empty.
        /// </summary>
        public bool IsLoggedIn() => ConversationId != null && PublicApiToken != null && ServiceUrl != null && LastConnectionEndDateTime == null;
    }
}
