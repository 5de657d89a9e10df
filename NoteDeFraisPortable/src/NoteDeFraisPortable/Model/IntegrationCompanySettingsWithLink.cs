/*
 * Flattens a company integration setting and its CompanyLink (external company id, tokens,
 * specific settings) into one data-contract object.
 * GetCompanyLinkFromIntegrationCompanySettingsWithLink splits the link back out. The specific
 * settings are held as a serialized string, with a dictionary cache that every write to
 * SpecificSettingsStr clears. GetSpecificSettings rebuilds that cache lazily, so readers always
 * see the latest string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class IntegrationCompanySettingsWithLink : IntegrationCompanySetting
    {
        /// <summary>
        /// Parsed form of _specificSettingsStr; null means not parsed yet, or there is nothing to
        /// parse.
        /// </summary>
        private Dictionary<string, string> _specificSettings;
        private string _specificSettingsStr;

        public IntegrationCompanySettingsWithLink()
        {
        }

        /// <summary>
        /// This class redeclares Template_Id, hiding the base one, so the base value is copied
        /// into it here.
        /// </summary>
        public IntegrationCompanySettingsWithLink(IntegrationCompanySetting integrationCompanySettings, CompanyLink companyLink)
        {
            // Id comes from the setting and CompanyLink_Id from the link;
            // GetCompanyLinkFromIntegrationCompanySettingsWithLink maps them back the same way.
            Id = integrationCompanySettings.Id;
            CompanyLink_Id = companyLink.Id;
            ExternalCompany_Id = companyLink.ExternalCompany_Id;
            AccessToken = companyLink.AccessToken;
            AccessTokenSecret = companyLink.AccessTokenSecret;
            TokenCreationDate = companyLink.TokenCreationDate;
            TokenExpirationDate = companyLink.TokenExpirationDate;
            RequestTokenWithSecret = companyLink.RequestTokenWithSecret;
            RequestToken = companyLink.RequestToken;
            SpecificSettingsStr = companyLink.SpecificSettingsStr;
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

        [DataMember]
        public string ExternalCompany_Id { get; set; }

        [DataMember]
        public Guid CompanyLink_Id { get; set; }

        [DataMember]
        public string AccessToken { get; set; }

        [DataMember]
        public string AccessTokenSecret { get; set; }

        [DataMember]
        public DateTime? TokenCreationDate { get; set; }

        [DataMember]
        public DateTime? TokenExpirationDate { get; set; }

        [DataMember]
        public string RequestTokenWithSecret { get; set; }

        [DataMember]
        public string RequestToken { get; set; }

        /// <summary>
        /// Code that sees the object as IntegrationCompanySetting reads the hidden base property.
        /// Only the constructor copies a value into it, so a later change here is not seen through
        /// the base type.
        /// </summary>
        [DataMember]
        public Guid? Template_Id { get; set; }

        [DataMember]
        public string SpecificSettingsStr
        {
            get
            {
                return _specificSettingsStr;
            }
            set
            {
                _specificSettingsStr = value;
                // Clearing the cache forces the next GetSpecificSettings call to parse the new
                // string.
                _specificSettings = null;
            }
        }

        public void SetSpecficSettings(object specificSettings)
        {
            _specificSettings = null;
            // A null argument stores null, so GetSpecificSettings then returns null.
            // GetSpecificSettings reads the string back as a string-to-string dictionary, so the
            // object should serialize to that shape.
            SpecificSettingsStr = specificSettings != null ? specificSettings.ToSerializedString() : null;
        }

        public Dictionary<string, string> GetSpecificSettings()
        {
            // When the string is null, the cache stays null and parsing is retried on each call.
            // The returned dictionary is the cached instance, and edits to it are not written back
            // to SpecificSettingsStr.
            return _specificSettings ?? (_specificSettings = SpecificSettingsStr?.FromSerializedString<Dictionary<string, string>>());
        }

        public string GetIbizaBaseApiUrl(string defaultIbizaBaseApiUrl)
        {
            var specificSetting = GetSpecificSettings();
            // Falls back to the default when there are no settings, the key is absent, or its
            // value is blank. For example, {"IbizaBaseApiUrl":" "} returns defaultIbizaBaseApiUrl.
            if (specificSetting != null && specificSetting.TryGetValue("IbizaBaseApiUrl", out string ibizaBaseApiUrl))
            {
                return string.IsNullOrWhiteSpace(ibizaBaseApiUrl) ? defaultIbizaBaseApiUrl : ibizaBaseApiUrl;
            }

            return defaultIbizaBaseApiUrl;
        }

        public CompanyLink GetCompanyLinkFromIntegrationCompanySettingsWithLink()
        {
            // The inverse of the constructor's link fields: CompanyLink_Id becomes the link's Id,
            // and this record's Id becomes IntegrationCompanySetting_Id.
            return new CompanyLink
            {
                Id = CompanyLink_Id,
                ExternalCompany_Id = ExternalCompany_Id,
                AccessToken = AccessToken,
                AccessTokenSecret = AccessTokenSecret,
                TokenCreationDate = TokenCreationDate,
                TokenExpirationDate = TokenExpirationDate,
                RequestTokenWithSecret = RequestTokenWithSecret,
                IntegrationCompanySetting_Id = Id,
                RequestToken = RequestToken,
                SpecificSettingsStr = SpecificSettingsStr
            };
        }
    }
}
