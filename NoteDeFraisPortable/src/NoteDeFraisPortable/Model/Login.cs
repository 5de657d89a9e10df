/*
 * Login holds one user account as a data contract for service messages and adds helpers over its
 * text fields. Session ids and social sign-in data are stored as JSON strings, SessionIdsStr and
 * SocialAuthStr. The Get and Set helpers turn those strings into typed objects through
 * SerializationHelpers. PasswordHash is left out of the contract, so it can be set in memory but
 * the data contract serializer does not write it. LoginAndCount extends Login with a user count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.SocialSSO;
using NoteDeFraisPortable.WebService.AdvancedFilters;
using Bratera.Service.Common.Model;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    [DebuggerDisplay("Mail={Mail};FirstName={FirstName}")]
    public class Login : ILogin, IWithId, IPersistentObject, IWithLastChangedBy
    {
        public Login()
        {
        }

        /// <summary>
        /// Fills every stored field except PasswordExpirationDate, which keeps its default null.
        /// The socialAuthStr argument may be omitted, and SocialAuthStr then stays null.
        /// </summary>
        public Login(Guid id, string mail, string passwordHash, string lastName, string firstName, string sessionIdsStr, int? invalidLoginCount, DateTime? lastInvalidLoginDate, bool isTest, string language, DateTime creationDate, DateTime? lastSignInDate, bool? isSSODisabled, string socialAuthStr = null)
        {
            Id = id;
            Mail = mail;
            PasswordHash = passwordHash;
            LastName = lastName;
            FirstName = firstName;
            SessionIdsStr = sessionIdsStr;
            InvalidLoginCount = invalidLoginCount;
            LastInvalidLoginDate = lastInvalidLoginDate;
            IsTest = isTest;
            Language = language;
            CreationDate = creationDate;
            LastSignInDate = lastSignInDate;
            IsSSODisabled = isSSODisabled;
            SocialAuthStr = socialAuthStr;
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        [FilterableProperty(FilterTarget.All, FieldType.String, "user.param.mail", ElementType.Invoice)]
        public string Mail { get; set; }

        /// <summary>
        /// Contains current encrypted password.
        /// NEVER send save that field in a service message.
        /// </summary>
        [IgnoreDataMember]
        public string PasswordHash { get; set; }

        [DataMember]
        [FilterableProperty(FilterTarget.All, FieldType.String, "user.param.lastName", ElementType.Invoice)]
        public string LastName { get; set; }

        [DataMember]
        [FilterableProperty(FilterTarget.All, FieldType.String, "user.param.firstName", ElementType.Invoice)]
        public string FirstName { get; set; }

        [DataMember]
        public string SessionIdsStr { get; set; }

        [DataMember]
        public int? InvalidLoginCount { get; set; }

        [DataMember]
        public DateTime? LastInvalidLoginDate { get; set; }

        [DataMember]
        public DateTime? LastSignInDate { get; set; }

        [DataMember]
        public bool IsTest { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public DateTime CreationDate { get; set; }

        [DataMember]
        public bool? IsSSODisabled { get; set; }

        [DataMember]
        public DateTime? PasswordExpirationDate { get; set; }

        /// <summary>
        /// With EmitDefaultValue false, a null value is left out of the serialized message instead
        /// of being written as null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string SocialAuthStr { get; set; }

        public string FullName
        {
            get
            {
                // If either name is null, the result is the part of Mail before '@', so
                // "jdoe@host" gives "jdoe". Only null triggers this fallback: FirstName "" and
                // LastName "Doe" still give " Doe".
                if (FirstName == null || LastName == null)
                {
                    return GetFullNameFromEmail(Mail);
                }

                return FirstName + " " + LastName;
            }
        }

        /// <summary>
        /// Each call deserializes SessionIdsStr afresh, mapping an int key to an optional date.
        /// Changes to the returned dictionary reach the login only after SetSessionIds writes it
        /// back.
        /// </summary>
        public Dictionary<int, DateTime?> GetSessionIds() => SerializationHelpers.FromSerializedString<Dictionary<int, DateTime?>>(SessionIdsStr, NoteDeFraisPortable.Helpers.SerializationType.Json);

        public void SetSessionIds(Dictionary<int, DateTime?> sessionIds)
        {
            SessionIdsStr = SerializationHelpers.ToSerializedString(sessionIds, SerializationType.Json, false);
        }

        public static string GetFullNameFromEmail(string email)
        {
            // Returns null for a null email, and the whole string when it holds no '@'.
            return email?.Split('@')[0];
        }

        public SocialAuth GetSocialAuth() => SerializationHelpers.FromSerializedString<SocialAuth>(SocialAuthStr, SerializationType.Json);

    }

    public class LoginAndCount : Login
    {
        [DataMember]
        public int CountUsers { get; set; }
        public LoginAndCount() : base()
        {
        }
    }
}
