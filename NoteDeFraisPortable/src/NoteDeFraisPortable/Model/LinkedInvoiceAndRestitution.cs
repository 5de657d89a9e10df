/*
 * Describes how much of an element was deducted, in the user's currency and in the advance
 * currency. Display strings with the currency attached are built once in the constructor. Later
 * changes to the decimal members do not refresh those strings, and the currency codes themselves
 * are not kept.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DebuggerDisplay("Id={Id};DeductedValueInUserCurrency={DeductedValueInUserCurrency};DeductedValueInAdvanceCurrency={DeductedValueInAdvanceCurrency};")]
    [DataContract(Namespace = Constants.ModelNameSpace)]
    public class LinkedInvoiceAndRestitution
    {
        public LinkedInvoiceAndRestitution()
        {
        }

        /// <summary>
        /// elementId becomes Id, and both display strings go through the same formatter with their
        /// own currency.
        /// </summary>
        public LinkedInvoiceAndRestitution(Guid? elementId, Guid? missionId, string elementName,decimal deductedValueInUserCurrency, decimal deductedValueInAdvanceCurrency, string userCurrency, string advanceCurrency, LinkedInvoiceAndRestitutionType linkedInvoiceAndRestitutionType)
        {
            this.Id = elementId;
            this.MissionId = missionId;
            this.Name = elementName;
            this.DeductedValueInUserCurrency = deductedValueInUserCurrency;
            this.DeductedValueInAdvanceCurrency = deductedValueInAdvanceCurrency;
            this.DeductedValueInUserCurrencyStrWithCurrency = getValueStrWithCurrency(deductedValueInUserCurrency, userCurrency);
            this.DeductedValueInAdvanceCurrencyStrWithCurrency = getValueStrWithCurrency(deductedValueInAdvanceCurrency, advanceCurrency);
            this.Type = linkedInvoiceAndRestitutionType;
        }

        /// <summary>
        /// The parameter names mention the user currency, but the helper also formats the advance
        /// amount. It uses the pattern from ViewModel.GetCurrencyFormatPattern with the invariant
        /// culture, so the decimal separator does not depend on the device locale, then appends a
        /// space and the code. For example, if the pattern were "0.00", 12.5 with "EUR" would give
        /// "12.50 EUR".
        /// </summary>
        private string getValueStrWithCurrency(decimal deductedValueInUserCurrency, string userCurrency)
        {
            return deductedValueInUserCurrency.ToString(ViewModel.GetCurrencyFormatPattern(userCurrency), System.Globalization.CultureInfo.InvariantCulture) + " " + userCurrency;
        }

        [DataMember]
        public Guid? Id { get; set; }

        [DataMember]
        public Guid? MissionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public decimal DeductedValueInUserCurrency { get; set; }

        [DataMember]
        public decimal DeductedValueInAdvanceCurrency { get; set; }

        [DataMember]
        public string DeductedValueInUserCurrencyStrWithCurrency { get; set; }

        [DataMember]
        public string DeductedValueInAdvanceCurrencyStrWithCurrency { get; set; }

        [DataMember]
        public LinkedInvoiceAndRestitutionType Type { get; set; }
    }
}
