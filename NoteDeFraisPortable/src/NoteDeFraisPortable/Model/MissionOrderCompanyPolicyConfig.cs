/*
 * Holds whether a mission-order company policy is active along with its CompanyPolicyFR and
 * CompanyPolicyEN texts. It can be built empty or from all three values, and has no serialization
 * attributes.
 */
namespace NoteDeFraisPortable.Model
{
    public class MissionOrderCompanyPolicyConfig
    {
        public MissionOrderCompanyPolicyConfig()
        {

        }

        public MissionOrderCompanyPolicyConfig(bool isActive, string companyPolicyFR, string companyPolicyEN)
        {
            IsActive = isActive;
            CompanyPolicyFR = companyPolicyFR;
            CompanyPolicyEN = companyPolicyEN;
        }

        public bool IsActive { get; set; }

        public string CompanyPolicyFR { get; set; }

        public string CompanyPolicyEN { get; set; }
    }
}
