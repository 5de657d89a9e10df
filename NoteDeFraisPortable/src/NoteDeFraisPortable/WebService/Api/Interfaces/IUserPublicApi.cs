/*
 * Declares the public API shape of a user as read-write properties and inherits the members of
 * IWithAccessControlConfigurations. Beside the user's own identity, contact, locale and pay
 * identifiers, it includes the manager's and reviewer's names, mail, pay id and state, so one
 * object describes the user and both related people.
 */
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using System;

namespace NoteDeFraisPortable.WebService.Api.Interfaces
{
    public interface IUserPublicApi : IWithAccessControlConfigurations
    {
        Guid Id { get; set; }
        string LastName { get; set; }
        string FirstName { get; set; }
        string Address { get; set; }
        string PhoneNumber { get; set; }
        string Mail { get; set; }
        string MailAlias { get; set; }
        string ZipCode { get; set; }
        string FaxNumber { get; set; }
        DateTime CreationDate { get; set; }
        string CountryCode { get; set; }
        string Language { get; set; }
        string Currency { get; set; }
        string LocalCurrency { get; set; }
        string LocalCountry { get; set; }
        bool CanCreateCategories { get; set; }
        /// <summary>
        /// Manager_Id is nullable but ManagerUserState is not, so a user without a manager still
        /// reports a ManagerUserState, which is the enum's default value unless set; the same holds
        /// for Reviewer_Id and ReviewerUserState.
        /// </summary>
        Guid? Manager_Id { get; set; }
        string AccountantMail { get; set; }
        string AccountantPayId { get; set; }
        UserType UserType { get; set; }
        UserState UserState { get; set; }
        /// <summary>
        /// PayId through PayId6 are six independent string slots, and the interface puts no order
        /// or uniqueness rule on them.
        /// </summary>
        string PayId { get; set; }
        string PayId2 { get; set; }
        string PayId3 { get; set; }
        string PayId4 { get; set; }
        string PayId5 { get; set; }
        string PayId6 { get; set; }
        string ManagerFirstName { get; set; }
        string ManagerLastName { get; set; }
        string ManagerMail { get; set; }
        string ManagerPayId { get; set; }
        UserState ManagerUserState { get; set; }
        Guid? Reviewer_Id { get; set; }
        string ReviewerFirstName { get; set; }
        string ReviewerLastName { get; set; }
        string ReviewerMail { get; set; }
        string ReviewerPayId { get; set; }
        UserState ReviewerUserState { get; set; }
        string JobTitle { get; set; }
        string Vendor { get; set; }
        string MileageConfigurationsStr { get; set; }
        string PerDiemConfigName { get; set; }
        UserRoleEnum? UserRole { get; set; }
        string ConfigurationSettingsStr { get; set; }
        string ConfigurationSettingsReference { get; set; }
        DateTime? LastLoginDate { get; set; }
        DateTime? LastSignInDate { get; set; }

    }
}
