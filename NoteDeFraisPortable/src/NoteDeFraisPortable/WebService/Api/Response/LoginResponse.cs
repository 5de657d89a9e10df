/*
 * Carries the data returned after a login: identity, user token, profile fields, and links to
 * company, login and manager, all exposed for data contract serialization. UserRole has no backing
 * field of its own. It is read from the access control configurations and written into
 * AccessControlConfigurationsStr, so role and string share one source.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Return the details of the connexion
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class LoginResponse : BaseResult, ILoginResponse, IWithAccessControlConfigurations
    {
        [DataMember] public Guid Id { get; set; }

        [DataMember] public string UserToken { get; set; }

        [DataMember] public string LastName { get; set; }
        [DataMember] public string FirstName { get; set; }
        [DataMember] public string Address { get; set; }
        [DataMember] public string City { get; set; }
        [DataMember] public string PhoneNumber { get; set; }
        [DataMember] public string Mail { get; set; }
        [DataMember] public string ZipCode { get; set; }
        [DataMember] public string MailAlias { get; set; }
        [DataMember] public string Language { get; set; }
        [DataMember] public DateTime CreationDate { get; set; }
        [DataMember] public string CountryCode { get; set; }
        [DataMember] public string FaxNumber { get; set; }
        [DataMember] public string Currency { get; set; }
        [DataMember] public int ShemaVersion { get; set; }

        [DataMember] public Guid Company_Id { get; set; }
        [DataMember] public Guid Login_Id { get; set; }
        [DataMember] public Guid? Manager_Id { get; set; }
        [DataMember] public UserType UserType { get; set; }

        [DataMember]
        public UserRoleEnum? UserRole
        {
            // The role is derived on each read from the configurations this object exposes, so it
            // reflects the current AccessControlConfigurationsStr.
            get => this.GetAccessControlConfigurations().ToUserRole();
            // Assigning a role replaces the whole string with configurations built from that role
            // alone, discarding any other settings it held.
            set => AccessControlConfigurationsStr = AccessControlConfigurationsHelpers.FromUserRole(value).ToSerializedString();
        }

        /// <summary>
        /// Without DataMember the data contract serializer skips this property, so clients see its
        /// content only through UserRole.
        /// </summary>
        public string AccessControlConfigurationsStr { get; set; }

        /// <summary>
        /// User token duration in seconds, should be greater than zero or null to use the server default value.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ulong? UserTokenDurationSeconds { get; set; }
    }
}
