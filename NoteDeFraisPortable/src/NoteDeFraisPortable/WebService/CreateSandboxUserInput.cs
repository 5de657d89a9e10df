/*
 * Describes a sandbox user to create: identity, birth date, nationality, consent, and the
 * verification and identification statuses the sandbox should assign.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CreateSandboxUserInput
    {
        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }
        
        [DataMember]
        public DateTime BirthDate { get; set; }

        [DataMember]
        public string NationalityCCA3 { get; set; }

        [DataMember]
        public bool AutoConsent { get; set; }

        [DataMember]
        public SandboxUserVerificationStatus VerificationStatus { get; set; }

        [DataMember]
        public SandboxUserIdentificationStatus IdentificationStatus { get; set; }

        /// <summary>
        /// This is the only constructor, so every instance starts from a name and birth date. The
        /// defaults produce a consenting, verified user with a valid identity and nationality
        /// "FRA".
        /// </summary>
        public CreateSandboxUserInput(string firstName,
         string lastName,
         DateTime birthDate,
         string nationality = "FRA",
         bool autoconsent = true,
         SandboxUserVerificationStatus verificationStatus = SandboxUserVerificationStatus.Verified,
         SandboxUserIdentificationStatus identificationStatus = SandboxUserIdentificationStatus.ValidIdentity)
         {
            FirstName = firstName;
            LastName = lastName;
            BirthDate = birthDate;
            // The argument named nationality is stored in NationalityCCA3.
            NationalityCCA3 = nationality;
            AutoConsent = autoconsent;
            VerificationStatus = verificationStatus;
            IdentificationStatus = identificationStatus;
         }
    }
}
