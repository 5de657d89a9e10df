/*
 * Merges ILogin and IWithConfiguration with user data: alias mail, state, phone, country, external
 * login, service-term acceptance and a nullable Manager_Id. Implementers supply IsExternalUser and
 * IsAdmin.
 */
using System;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    public interface IUserAndLogin : ILogin, IWithConfiguration
    {
        string MailAlias { get; set; }

        UserState UserState { get; set; }

        string PhoneNumber { get; set; }

        string CountryCode { get; set; }

        string ExternalLoginProviderStr { get; set; }

        ExternalUserType? ExternalUserType { get; set; }

        bool IsExternalUser();
        bool IsAdmin();
        
        bool? AcceptedServiceTerms { get; set; }

        Guid? Manager_Id { get; set; }

    }
}
