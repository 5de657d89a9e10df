/*
 * Wraps a company autocomplete result so that it can be shown and picked in a selectable list. It
 * adds a Guid Id and a check state, and passes all company details to the base type. The second
 * constructor copies an existing result through the first one. It turns that result's Id into
 * text, which the first constructor then passes to the base as externalId.
 */
using System;
using Bratera.Service.Common;
using NoteDeFraisPortable.WebService;
using Xamarin.Essentials;

namespace XamlForms.Models
{
    public class CompanyAutoCompleteUIModel : CompanyAutoCompleteBackwardsCompatible, ISelectable
    {
        public Guid Id { get; set; }

        public bool IsChecked { get; set; }

        /// <summary>
        /// externalId must not be null, because ToString is called on it before it is handed to the
        /// base constructor.
        /// </summary>
        public CompanyAutoCompleteUIModel(string externalId, CompanyInfoProviderName companyInfoProvider, string name, string address, string vatNumber = null, string city = null, string postalCode = null, string socialReason = null) : base(externalId.ToString(), companyInfoProvider, name, address, vatNumber, city, postalCode, socialReason)
        {
        }

        public CompanyAutoCompleteUIModel(CompanyAutoCompleteBackwardsCompatible companyAutoComplete) : this(companyAutoComplete.Id.ToString(), companyAutoComplete.CompanyInfoProvider, companyAutoComplete.Name, companyAutoComplete.Address, companyAutoComplete.VatNumber, companyAutoComplete.City, companyAutoComplete.PostalCode, companyAutoComplete.SocialReason)
        {
        }
    }
}
