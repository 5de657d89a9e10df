/*
 * Carries one provider's detailed company lookup outcome, marked for serialization: a success
 * flag, error text and a single company record.
 */
using System.Runtime.Serialization;

namespace Bratera.CompanyInfoProviders.Dto
{
    public class CompanyDetailsResult
    {
        [DataMember]
        public string CompanyInfoProviderName { get; set; }

        [DataMember]
        public bool IsSuccess { get; set; }
        [DataMember]
        public string Error { get; set; }
        [DataMember]
        public CompanyInfo CompanyInfo { get; set; }

        public CompanyDetailsResult()
        {

        }

        /// <summary>
        /// Copies the arguments straight into the properties without checks, so a null company or
        /// error is kept as given.
        /// </summary>
        public CompanyDetailsResult(string companyInfoProviderName, bool isSuccess, string error, CompanyInfo companyInfo)
        {
            CompanyInfoProviderName = companyInfoProviderName;
            IsSuccess = isSuccess;
            Error = error;
            CompanyInfo = companyInfo;
        }
    }
}
