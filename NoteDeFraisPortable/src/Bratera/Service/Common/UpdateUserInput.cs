/*
 * Carries the fields of a user to create or update as a data contract. It can be built empty, from
 * a company-user input, from a UserResult, from a LoginResult or from an IUserPublicApi. After
 * deserialization, a legacy UserRole is turned into AccessControlConfigurationsStr when no
 * configuration string was sent. The role helpers read flags of UserType and, for
 * accountant-admins, the access configurations. Many members are nullable, so a value left out
 * stays distinguishable from false or Guid.Empty.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;

using Newtonsoft.Json;

using Bratera.Service.Common.Model;

using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Input;
using NoteDeFraisPortable.WebService.Api.Interfaces;

using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common.Model.Mileages;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdateUserInput : IUpdateUserInput, IWithId, IPersistentObject, IWithAccessControlConfigurations
    {
        /// <summary>
        /// Leaves every member at its default: Guid.Empty for Id, null for strings, lists and
        /// nullables, false for IsTOSSigned.
        /// </summary>
        public UpdateUserInput()
        {
        }

        /// <summary>
        /// Copies only identity, language, type and currency; a null input leaves every member at
        /// its default. The serial number maps to the pay id.
        /// </summary>
        public UpdateUserInput(ManageCompanyUserInput addOrUpdateOrDesyncUserInput)
        {
            if (addOrUpdateOrDesyncUserInput != null)
            {
                FirstName = addOrUpdateOrDesyncUserInput.FirstName;
                LastName = addOrUpdateOrDesyncUserInput.LastName;
                Mail = addOrUpdateOrDesyncUserInput.Mail;
                PayId = addOrUpdateOrDesyncUserInput.SerialNumber;
                Language = addOrUpdateOrDesyncUserInput.Language;
                UserType = addOrUpdateOrDesyncUserInput.UserType;
                // Id, LocalCountry, the manager and the remaining members are not set, so Id stays
                // Guid.Empty unless the caller assigns it afterwards.
                LocalCurrency = addOrUpdateOrDesyncUserInput.Currency;
            }
        }

        /// <summary>
        /// Copies matching members from the user, then sets the validators, which would otherwise
        /// keep whatever the copy put there.
        /// </summary>
        public UpdateUserInput(UserResult user, List<ExtendedValidator> userValidators = null)
        {
            // The copy runs first and the assignment after it, so userValidators always replaces
            // whatever was copied. Passing null therefore leaves UserValidators null even if the
            // user had validators.
            this.MemberwiseUpdateUsing(user);
            UserValidators = userValidators;
        }

        public UpdateUserInput(LoginResult loginResult)
        {
            // Unlike the UserResult constructor, UserValidators is not reassigned after the copy.
            this.MemberwiseUpdateUsing(loginResult);
        }

        public UpdateUserInput(IUserPublicApi loginResult)
        {
            // Unlike the ManageCompanyUserInput constructor, there is no null check before the
            // copy.
            this.MemberwiseUpdateUsing(loginResult);
        }

        /// <summary>
        /// Not nullable, so an Id absent from the incoming data deserializes as Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string Mail { get; set; }

        [DataMember]
        public string MailAlias { get; set; }

        /// <summary>
        /// PayId through PayId6 are independent strings. Of them, only PayId is filled by the
        /// ManageCompanyUserInput constructor.
        /// </summary>
        [DataMember]
        public string PayId { get; set; }

        [DataMember]
        public string PayId2 { get; set; }

        [DataMember]
        public string PayId3 { get; set; }

        [DataMember]
        public string PayId4 { get; set; }

        [DataMember]
        public string PayId5 { get; set; }

        [DataMember]
        public string PayId6 { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public string LocalCurrency { get; set; }

        [DataMember]
        public string LocalCountry { get; set; }

        /// <summary>
        /// Nullable, so an absent manager stays null instead of Guid.Empty. Reviewer_Id and the
        /// other *_Id members follow the same pattern.
        /// </summary>
        [DataMember]
        public Guid? Manager_Id { get; set; }


        /// <summary>
        /// Read as flags by IsAccountant and IsAdmin, so one value can carry both Accountant and
        /// Administrator.
        /// </summary>
        [DataMember]
        public UserType UserType { get; set; }


        /// <summary>
        /// Still accepted from callers that only send the older role value; it is translated when
        /// deserialized.
        /// </summary>
        [DataMember, Obsolete("Please use 'AccessControlConfigurationsStr' instead." +
                              "We've maintained this property as a proxy primarily for compatibility with public APIs")]
        public UserRoleEnum UserRole { get; set; }

        /// <summary>
        /// OnDeserialized fills this from UserRole when it arrives null or empty; otherwise the
        /// received string is kept.
        /// </summary>
        [DataMember]
        [OpenApiIgnoreDataMember]
        public string AccessControlConfigurationsStr { get; set; }

        [DataMember]
        public Guid? Reviewer_Id { get; set; }

        [DataMember]
        public string JobTitle { get; set; }

        [DataMember]
        public string Vendor { get; set; }

        /// <summary>
        /// The UserResult constructor always overwrites this, even with null.
        /// </summary>
        [DataMember]
        public List<ExtendedValidator> UserValidators { get; set; }

        /// <summary>
        /// CanAddPurchase, HasVirtualPayment and ToReimburse are nullable, so null differs from an
        /// explicit false.
        /// </summary>
        [DataMember]
        public bool? CanAddPurchase { get; set; }

        [DataMember]
        public bool? HasVirtualPayment { get; set; }

        [DataMember]
        public AssignTagsInput AssignTagsInput { get; set; }

        [DataMember]
        public Guid? IKRates_Id { get; set; }

        [DataMember]
        public Guid? ConfigurationSettings_Id { get; set; }

        [DataMember]
        public Guid? PerDiemConfiguration_Id { get; set; }

        [DataMember]
        public Guid? DefaultProjectId { get; set; }

        [DataMember]
        public string DefaultProjectVirtualCardExternalID { get; set; }

        [DataMember]
        public string DefaultProjectAdvanceExternalID { get; set; }

        [DataMember]
        public bool? ToReimburse { get; set; }
        
        [DataMember]
        public DistanceUnitEnum? UserMileageDistanceUnit { get; set; }

        /// <summary>
        /// A plain bool, so a missing value deserializes as false.
        /// </summary>
        [DataMember]
        public bool IsTOSSigned { get; set; }

        [DataMember]
        public string ExtraDataStr { get; set; }

        [DataMember]
        public string GeneratedPassword { get; set; }

        [DataMember]
        public string SocialAuthStr { get; set; }

        [DataMember]
        public NoteDeFraisPortable.Model.Payment.AddOrUpdatePaymentRolesInput PaymentRoles { get; set; }

        /// <summary>
        /// Keyed by Guid, so each key holds at most one string.
        /// </summary>
        [DataMember]
        public Dictionary<Guid, string> DefaultCustomFieldsValues { get; set; }

        public bool IsAccountant()
        {
            // HasFlag is true when every bit of Accountant is set, so Accountant|Administrator
            // also counts as accountant.
            return UserType.HasFlag(UserType.Accountant);
        }

        public bool IsAdmin()
        {
            return UserType.HasFlag(UserType.Administrator);
        }

        /// <summary>
        /// True for an accountant who is not an admin, or for an accountant-admin whose full access
        /// covers only the team and account lookup pages.
        /// </summary>
        public bool CanBeConsideredAsFreeAccountant()
        {
            // The first term reduces to IsAccountant() && !IsAdmin(). Accountant alone gives true
            // at once. Accountant|Administrator fails the first term, so the access configurations
            // decide. Administrator alone gives false: the && short-circuits and the page check is
            // never evaluated.
            return !(!IsAccountant() || IsAdmin()) ||
                    (IsAccountant() && IsAdmin() &&
                     this.GetAccessControlConfigurations().HasFullAccessOnlyForSpecifiedPages(
                         AdminPanelPage.AdminTeam, AdminPanelPage.AccountLookup));
        }

        /// <summary>
        /// When only the legacy role is sent, the access configurations are built from it; an
        /// explicit configuration string always wins.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Runs after the serializer has read all members, so both UserRole and the
            // configuration string hold their received values. A role of None never triggers the
            // conversion.
            if (UserRole != UserRoleEnum.None && AccessControlConfigurationsStr.IsNullOrEmpty())
            {
                // The configurations built from the role are stored as a JSON string, in the same
                // member a caller would otherwise fill directly.
                AccessControlConfigurationsStr = AccessControlConfigurationsHelpers.FromUserRole(UserRole)
                    .ToSerializedString(SerializationType.Json);
            }
        }
    }
}
