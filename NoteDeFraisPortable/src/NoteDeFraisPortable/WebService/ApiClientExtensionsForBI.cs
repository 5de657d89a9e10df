/*
 * Adds a GET call to the API client that fetches a company's extended rules for BI. The id goes
 * into the query string in the Guid's default hyphenated form, formatted with the invariant
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Bratera.Service;
using Bratera.Service.Client;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService
{
    public static class ApiClientExtensionsForBI
    {
        public static Task<BaseResponse<List<ExtendedRule>>> GetRulesByCompanyIdForBI(this IBrateraApiClient client, Guid companyId)
        {
            return client.CallGET<BaseResponse<List<ExtendedRule>>>(string.Format(CultureInfo.InvariantCulture, "api/rulesForBI/?companyId={0}", companyId));
        }
    }
}
