/*
 * Returns company search results to clients, always in the backwards-compatible result type, along
 * with the base code.
 */
using System.Runtime.Serialization;
using Bratera.CompanyInfoProviders.Dto;
using Bratera.Service;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CompaniesSearchResultResponse: BaseResponse
    {
        /// <summary>
        /// Takes a result already in the backwards-compatible form and stores it unchanged.
        /// </summary>
        public CompaniesSearchResultResponse(ResultCodeEnum code, CompaniesSearchResultBackwardsCompatible companiesSearchResult):
            base(code)
        {
            CompaniesSearchResult = companiesSearchResult;
        }

        /// <summary>
        /// Wraps a current-format result in the backwards-compatible type. A null result stays null
        /// instead of being wrapped.
        /// </summary>
        public CompaniesSearchResultResponse(ResultCodeEnum code, CompaniesSearchResult companiesSearchResult) :
            base(code)
        {
            if (companiesSearchResult != null)
            {
                CompaniesSearchResult = new CompaniesSearchResultBackwardsCompatible(companiesSearchResult);
            }
            else
            {
                CompaniesSearchResult = null;
            }
        }

        /// <summary>
        /// Public parameterless constructor, which Json.NET picks by default when it reads the
        /// reply.
        /// </summary>
        public CompaniesSearchResultResponse()
        {
        }

        [DataMember]
        public CompaniesSearchResultBackwardsCompatible CompaniesSearchResult { get; set; }
    }
}
