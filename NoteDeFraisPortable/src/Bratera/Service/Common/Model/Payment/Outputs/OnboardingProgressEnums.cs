/*
 * Defines two onboarding trackers under the shared data contract. The overall status goes from
 * NotStarted through company details, documents, identity check and compliance review to
 * Completed. The form-filling step goes from NotStarted through inscription and two organization
 * steps to Valid.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Payment.Outputs
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum OnboardingProgressStatusEnum
    {
        /// <summary>
        /// NotStarted is 0, the default of an unset field, so an uninitialized value reads as not
        /// started.
        /// </summary>
        [EnumMember]
        NotStarted,
        [EnumMember]
        CompanyDetails,
        [EnumMember]
        UploadDocuments,
        [EnumMember]
        IdentityCheck,
        [EnumMember]
        ComplianceReview,
        [EnumMember]
        Completed
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum OnboardingFillingProgressEnum
    {
        [EnumMember]
        NotStarted,
        [EnumMember]
        Inscription,
        [EnumMember]
        Organization_1,
        [EnumMember]
        Organization_2,
        [EnumMember]
        Valid
    }
}
