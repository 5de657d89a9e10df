namespace Bratera.Service.Common.Model.Payment.Inputs
{
    /// <summary>
    /// Input data for the GenerateOnBoardingCompanyLink call
    /// </summary>
    public class GenerateSwanCompanyOnBoardingLinkInput
    {
        public GenerateSwanCompanyOnBoardingLinkInput() { }

        /// <summary>
        /// The siretNumber argument is stored in RegistrationNumber.
        /// </summary>
        public GenerateSwanCompanyOnBoardingLinkInput(string companyName, string vatNumber, string siretNumber, string address)
        {
            CompanyName = companyName;
            VatNumber = vatNumber;
            RegistrationNumber = siretNumber;
            Address = address;
        }

        /// <summary>
        /// The name of the company to generate the link for simulation in sandbox
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// The VAT number of the company to prefill e-services' onboarding
        /// </summary>
        public string VatNumber { get; set; }

        /// <summary>
        /// The SIREN/SIRET company number as registered with INSEE
        /// </summary>
        public string RegistrationNumber { get; set; }

        /// <summary>
        /// The text representing legal headquarters address of the organization
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Whether or not all required fields are set
        /// </summary>
        public bool AreAllRequiredFieldsSet()
        {
            // RegistrationNumber is not required here; only the name, VAT number and address must
            // be non-blank.
            return !string.IsNullOrWhiteSpace(CompanyName)
                && !string.IsNullOrWhiteSpace(VatNumber)
                && !string.IsNullOrWhiteSpace(Address);
        }
    }
}
