/*
 * Converts a CompaniesSearchResult into a shape whose provider fields are CompanyInfoProviderName
 * enum values instead of strings, copying the success flag, error and every entry. The mapping
 * constructor runs GetCompanyInfoProvider on the top-level provider name and on each entry's name,
 * so both levels follow one string-to-enum rule. Entries are copied field by field into new
 * CompanyAutoCompleteBackwardsCompatible objects, and instances share no state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Bratera.CompanyInfoProviders.Dto;
using Bratera.Service;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.WebService
{
    /// <summary>
    /// Reshapes a company search result into the older enum-based form. It has no DataContract, so
    /// the DataMember attributes are not what drives its serialization.
    /// </summary>
    public class CompaniesSearchResultBackwardsCompatible
    {
        [DataMember]
        public CompanyInfoProviderName CompanyInfoProvider { get; set; }

        [DataMember]
        public bool IsSuccess { get; set; }

        [DataMember]
        public string Error { get; set; }

        [DataMember]
        public List<CompanyAutoCompleteBackwardsCompatible> Result { get; set; }

        /// <summary>
        /// Leaves every property at its default: the provider is the enum's default value,
        /// IsSuccess is false, and Error and Result are null. A null source passed to the mapping
        /// constructor gives IsSuccess true instead.
        /// </summary>
        public CompaniesSearchResultBackwardsCompatible()
        {

        }

        public CompaniesSearchResultBackwardsCompatible(CompaniesSearchResult companiesSearchResult)
        {
            // With a null source the provider falls to EASummerchant and IsSuccess to true.
            CompanyInfoProvider = GetCompanyInfoProvider(companiesSearchResult?.CompanyInfoProviderName);
            IsSuccess = companiesSearchResult?.IsSuccess ?? true;
            Error = companiesSearchResult?.Error;
            // A null result, or a null source list inside a non-null result, gives a null list.
            Result = companiesSearchResult?.Result?
                .Select(result => new CompanyAutoCompleteBackwardsCompatible(result.Id,
                    GetCompanyInfoProvider(result.CompanyInfoProviderName), result.Name,
                    result.Address, result.VatNumber, result.City, result.PostalCode,
                    result.SocialReason)).ToList();
        }

        /// <summary>
        /// Any name other than SocieteInfo, null included, maps to EASummerchant.
        /// </summary>
        private static CompanyInfoProviderName GetCompanyInfoProvider(string companyInfoProviderString)
        {
            // String == is an ordinal, case-sensitive match against the enum member's name, so
            // "SocieteInfo" maps to SocieteInfo but "societeinfo" falls through to EASummerchant.
            return companyInfoProviderString == CompanyInfoProviderName.SocieteInfo.ToString()
                ? CompanyInfoProviderName.SocieteInfo
                : CompanyInfoProviderName.EASummerchant;
        }

        /// <summary>
        /// Stores the caller's list instance itself rather than a copy, so later changes to that
        /// list show through Result.
        /// </summary>
        public CompaniesSearchResultBackwardsCompatible(CompanyInfoProviderName companyInfoProvider, bool isSuccess, string error, List<CompanyAutoCompleteBackwardsCompatible> companyAutoCompletes)
        {
            CompanyInfoProvider = companyInfoProvider;
            IsSuccess = isSuccess;
            Error = error;
            Result = companyAutoCompletes;
        }
    }

    /// <summary>
    /// Has a single constructor and no parameterless one; id, provider, name and address must be
    /// passed on every construction.
    /// </summary>
    public class CompanyAutoCompleteBackwardsCompatible
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public CompanyInfoProviderName CompanyInfoProvider { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string VatNumber { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string PostalCode { get; set; }

        [DataMember]
        public string SocialReason { get; set; }

        /// <summary>
        /// The last four parameters default to null, so a call giving only id, provider, name and
        /// address leaves VatNumber, City, PostalCode and SocialReason null.
        /// </summary>
        public CompanyAutoCompleteBackwardsCompatible(string id, CompanyInfoProviderName companyInfoProvider, string name, string address,
            string vatNumber = null, string city = null, string postalCode = null, string socialReason = null)
        {
            Id = id;
            CompanyInfoProvider = companyInfoProvider;
            Name = name;
            Address = address;
            VatNumber = vatNumber;
            City = city;
            PostalCode = postalCode;
            SocialReason = socialReason;
        }
    }
}
