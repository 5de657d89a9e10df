using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Represents a report validator
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MissionValidator
    {
        /// <summary>
        /// Mail and Id are kept as given, but backend and finance users get a localized label in
        /// place of their full name.
        /// </summary>
        public MissionValidator(Guid id, string fullName, string mail, ExternalUserType externalUserType, LocContext callerLocContext)
        {
            this.Id = id;
            this.Mail = mail;
            this.FullName = this.GetMissionValidatorFullName(fullName, externalUserType, callerLocContext);
        }

        private string GetMissionValidatorFullName(string fullName, ExternalUserType externalUserType, LocContext callerLocContext)
        {
            // Every other external user type falls back to the supplied full name.
            switch (externalUserType)
            {
                case ExternalUserType.Backend:
                    return GetLocalizedString(callerLocContext, "mission.details.backendValidator");
                case ExternalUserType.Finance:
                    return GetLocalizedString(callerLocContext, "event.accountant");
            }
            return fullName;
        }

        /// <summary>
        /// The label is localized in the caller's language context, not in the context of the user
        /// this validator represents.
        /// </summary>
        protected static string GetLocalizedString(LocContext locContext, string key, params object[] args)
        {
            return LocalizationManager.GetLocalizationManager(locContext).GetLocalizedString(key, args);
        }

        /// <summary>
        /// Gets or sets the id.
        /// May be Guid.Empty if the validator is not an internal user
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [DataMember(IsRequired = false)]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the full name.
        /// </summary>
        /// <value>
        /// The full name.
        /// </value>
        [DataMember(IsRequired = false)]
        public string FullName { get; set; }

        /// <summary>
        /// Gets or sets the mail.
        /// </summary>
        /// <value>
        /// The mail.
        /// </value>
        [DataMember(IsRequired = false)]
        public string Mail { get; set; }
    }
}
