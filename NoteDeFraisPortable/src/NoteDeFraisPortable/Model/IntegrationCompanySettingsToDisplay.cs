/*
 * A display form of a company's integration settings. It adds onboarding verification status, an
 * activation date, a status color and a computed visibility string. The copy constructor transfers
 * each base field by hand, including the tokens and PasswordHash. A field later added to
 * IntegrationCompanySettingsWithLink is therefore not copied unless it is listed there too.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.Payment;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = Constants.WebServiceNamespace)]
	public class IntegrationCompanySettingsToDisplay : IntegrationCompanySettingsWithLink
	{
		public IntegrationCompanySettingsToDisplay() {}

		/// <summary>
		/// A null argument throws on the first assignment. The three display-only members stay null
		/// until set separately.
		/// </summary>
		public IntegrationCompanySettingsToDisplay(IntegrationCompanySettingsWithLink integrationCompanySettings)
		{
			Id = integrationCompanySettings.Id;
			CompanyLink_Id = integrationCompanySettings.CompanyLink_Id;
			ExternalCompany_Id = integrationCompanySettings.ExternalCompany_Id;
			AccessToken = integrationCompanySettings.AccessToken;
			AccessTokenSecret = integrationCompanySettings.AccessTokenSecret;
			TokenCreationDate = integrationCompanySettings.TokenCreationDate;
			TokenExpirationDate = integrationCompanySettings.TokenExpirationDate;
			RequestTokenWithSecret = integrationCompanySettings.RequestTokenWithSecret;
			RequestToken = integrationCompanySettings.RequestToken;
			SpecificSettingsStr = integrationCompanySettings.SpecificSettingsStr;
			Company_Id = integrationCompanySettings.Company_Id;
			IntegrationType = integrationCompanySettings.IntegrationType;
			IntegrationStatus = integrationCompanySettings.IntegrationStatus;
			IntegrationName = integrationCompanySettings.IntegrationName;
			ActivationDate = integrationCompanySettings.ActivationDate;
			IntegrationStep = integrationCompanySettings.IntegrationStep;
			PartnerIntegration_Id = integrationCompanySettings.PartnerIntegration_Id;
			PasswordHash = integrationCompanySettings.PasswordHash;
			Template_Id = integrationCompanySettings.Template_Id;
		}

		[DataMember] public CompanyOnboardingVerificationStatus? OnboardingVerificationStatus { get; set; }
		[DataMember] public DateTime? SwanActivationDate { get; set; }
		[DataMember] public string VerificationStatusColor { get; set; }

		/// <summary>
		/// Returns "Visible" only when the status is WaitingForOnboarding, and "Hidden" otherwise,
		/// including when the status is null. The empty setter lets the data contract serializer
		/// assign the member; the value is discarded because the getter always recomputes it.
		/// </summary>
		[DataMember] public string ResendOnboardingLinkEmailVisibility
		{
			get => OnboardingVerificationStatus == CompanyOnboardingVerificationStatus.WaitingForOnboarding ? "Visible" : "Hidden";
			set { }
		}
	}
}
