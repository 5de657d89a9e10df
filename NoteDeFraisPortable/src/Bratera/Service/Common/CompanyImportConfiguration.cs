/*
 * Holds the switches and exception lists that steer a company import, as a group of settable
 * properties. The parameterless constructor leaves every property at its type default. The full
 * constructor takes three flags and the mail exception list as required arguments and fills the
 * rest from optional ones, so the two constructors give different defaults.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{
    public class CompanyImportConfiguration
    {
        /// <summary>
        /// Gives false for every flag and null for every list and for DefaultVehicleName; for
        /// example UserProjectsForAllCompanyDefaultValue is false here but true when the full
        /// constructor is called without it.
        /// </summary>
        public CompanyImportConfiguration()
        { }

        /// <summary>
        /// Optional arguments default to permissive or empty values: no exception lists, no TOS or
        /// custom-field changes, and a vehicle named "Default vehicle".
        /// </summary>
        public CompanyImportConfiguration(bool doCreateMissingInactiveUsers, bool allowEmailUpdates, bool reactiveUsers, List<string> mailsNotToDisableExceptions, bool disableUserCustomFieldValue = false, bool allowTOSSignedUpdates = false, List<string> fileNamePrefixToAcceptForMissingMandatoryColumn = null, List<string> paydsNotToDisableExceptions = null,  List<string> projectsExternalIdsNotToDisableExceptions = null, Tuple<PayIdType, List<string>> payIdsNotToNotifyByMail = null, string defaultVehicleName = "Default vehicle", bool userProjectsForAllCompanyDefaultValue = true)
        {
            AllowEmailUpdates = allowEmailUpdates;
            ReactiveUsers = reactiveUsers;
            DoCreateMissingInactiveUsers = doCreateMissingInactiveUsers;
            // This is a required parameter, yet null is still accepted and stored, so readers of
            // any exception list must allow for null.
            MailsNotToDisableExceptions = mailsNotToDisableExceptions;
            PaydsNotToDisableExceptions = paydsNotToDisableExceptions;
            ProjectsExternalIdsNotToDisableExceptions = projectsExternalIdsNotToDisableExceptions;
            PayIdsNotToNotifyByMail = payIdsNotToNotifyByMail;
            // Receives "Default vehicle" only when the argument is left out; an explicit null is
            // stored as null.
            DefaultVehicleName = defaultVehicleName;
            FileNamePrefixToAcceptForMissingMandatoryColumn = fileNamePrefixToAcceptForMissingMandatoryColumn;
            DisableUserCustomFieldValue = disableUserCustomFieldValue;
            AllowTOSSignedUpdates = allowTOSSignedUpdates;
            UserProjectsForAllCompanyDefaultValue = userProjectsForAllCompanyDefaultValue;
        }

        [DataMember]
        public bool DoCreateMissingInactiveUsers { get; set; }

        [DataMember]
        public bool AllowEmailUpdates { get; set; }

        [DataMember]
        public bool ReactiveUsers { get; set; }

        [DataMember]
        public bool DisableUserCustomFieldValue { get; set; }

        [DataMember]
        public List<string> MailsNotToDisableExceptions { get; set; }

        [DataMember]
        public List<string> PaydsNotToDisableExceptions { get; set; }

        [DataMember]
        public List<string> ProjectsExternalIdsNotToDisableExceptions { get; set; }

        [DataMember]
        public List<string> FileNamePrefixToAcceptForMissingMandatoryColumn { get; set; }

        /// <summary>
        /// The identifier type names which kind of pay ID the listed values are.
        /// </summary>
        [DataMember]
        public Tuple<PayIdType, List<string>> PayIdsNotToNotifyByMail { get; set; }

        [DataMember]
        public string DefaultVehicleName { get; set; }
        [DataMember]
        public bool AllowTOSSignedUpdates { get; set; }

        [DataMember]
        public bool UserProjectsForAllCompanyDefaultValue { get; set; }
    }
}
