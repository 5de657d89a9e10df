/*
 * Contract for a company data source: T comes back from the autocomplete-style lookups and V from
 * the single-company lookups, and both must be reference types.
 */
using Bratera.CompanyInfoProviders.Dto;

namespace Bratera.CompanyInfoProviders
{
    public interface IGenericCompanyInfoProvider<T, V> where T : class where V : class
    {
        string Source { get; }

        T GetCompaniesAutoComplete(string query, string country = null);

        T EnrichAutoCompleteCompany(CompanyAutoCompleteInputDetails inputDetails, int? maxResults = null);

        V GetCompanyDetailsByExternalId(string id);

        V EnrichCompany(CompanyInputDetails inputDetails, string firstName = null, string lastName = null, string minMatchScore = null);
    }
}
