/*
 * Holds an IsActive flag with an insurance email and id. The parameterless constructor leaves them
 * false and null.
 */
namespace NoteDeFraisPortable.Model
{
	public class InsuranceClaimConfig
	{
		public InsuranceClaimConfig() { }

		public InsuranceClaimConfig(bool isActive, string insuranceEmail, string insuranceId)
		{
			IsActive = isActive;
			InsuranceEmail = insuranceEmail;
			InsuranceId = insuranceId;
		}

		public bool IsActive { get; set; }
		public string InsuranceEmail { get; set; }
		public string InsuranceId { get; set; }
	}
}
