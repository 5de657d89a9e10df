/*
 * Carries one provider's company autocomplete search outcome, marked for serialization: a success
 * flag, error text and the list of matches.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.CompanyInfoProviders.Dto
{
    public class CompaniesSearchResult
    {
        [DataMember]
        public string CompanyInfoProviderName { get; set; }

        [DataMember]
        public bool IsSuccess { get; set; }
        [DataMember]
        public string Error { get; set; }
        [DataMember]
        public List<CompanyAutoComplete> Result { get; set; }

        public CompaniesSearchResult()
        {

        }

        /// <summary>
        /// Copies all four arguments straight into the properties without checks, so a null list or
        /// error is kept as given.
        /// </summary>
        public CompaniesSearchResult(string companyInfoProvider, bool isSuccess, string error, List<CompanyAutoComplete> companyAutoCompletes)
        {
            CompanyInfoProviderName = companyInfoProvider;
            IsSuccess = isSuccess;
            Error = error;
            Result = companyAutoCompletes;
        }

    }
}
