using System.Runtime.Serialization;
using System.ComponentModel;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Accounting data of an expense.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AccountingDataResponse
    {
        /// <summary>
        /// All 57 parameters are strings and are matched only by position, so two swapped arguments
        /// still compile and quietly put a figure in the wrong field.
        /// </summary>
        public AccountingDataResponse(string costAccount, string vatAccount, string ttcAccount, string journalCode, string vatClaimRate,
        string valueTTC, string valueTTCInCurrency, string valueTTCInLocalCurrency, string valueToReimburse, string valueToReimburseInCurrency, 
        string valueToReimburseInLocalCurrency, string valueHT, string valueHTInCurrency, string valueHTInLocalCurrency, string valueHTToReimburse,
        string valueHTToReimburseInCurrency, string valueHTToReimburseInLocalCurrency, string totalVATClaimValue, string totalVATClaimValueInCurrency,
        string totalVATClaimValueInLocalCurrency, string totalVATValue, string totalVATValueInCurrency, string totalVATValueInLocalCurrency, 
        string vat1Rate, string vat1Value, string vat1Base, string vat1Code, string vat1ClaimRate, string valueToReimburseForVAT1, 
        string valueToReimburseInCurrencyForVAT1, string valueToReimburseInLocalCurrencyForVAT1, string vat2Rate, string vat2Value, string vat2Base, 
        string vat2Code, string vat2ClaimRate, string valueToReimburseForVAT2, string valueToReimburseInCurrencyForVAT2, 
        string valueToReimburseInLocalCurrencyForVAT2, string vat3Rate, string vat3Value, string vat3Base, string vat3Code, string vat3ClaimRate, 
        string valueToReimburseForVAT3, string valueToReimburseInCurrencyForVAT3, string valueToReimburseInLocalCurrencyForVAT3, string vat4Rate, string vat4Value,
        string vat4Base, string vat4Code, string vat4ClaimRate, string valueToReimburseForVAT4, string valueToReimburseInCurrencyForVAT4, 
        string valueToReimburseInLocalCurrencyForVAT4)
        {
            // The four account and journal codes come first, followed by the overall claim rate.
            CostAccount = costAccount;
            VatAccount = vatAccount;
            TTCAccount = ttcAccount;
            JournalCode = journalCode;
            VATClaimRate = vatClaimRate;
            // Each figure comes in three forms: one with no suffix, one with InCurrency and one
            // with InLocalCurrency. The property summaries tie these to the expense, company and
            // user currencies.
            ValueTTC = valueTTC;
            ValueTTCInCurrency = valueTTCInCurrency;
            ValueTTCInLocalCurrency = valueTTCInLocalCurrency;
            ValueToReimburse = valueToReimburse;
            ValueToReimburseInCurrency = valueToReimburseInCurrency;
            ValueToReimburseInLocalCurrency = valueToReimburseInLocalCurrency;
            // The HT figures follow the same three-currency pattern as the TTC figures above.
            ValueHT = valueHT;
            ValueHTInCurrency = valueHTInCurrency;
            ValueHTInLocalCurrency = valueHTInLocalCurrency;
            ValueHTToReimburse = valueHTToReimburse;
            ValueHTToReimburseInCurrency = valueHTToReimburseInCurrency;
            ValueHTToReimburseInLocalCurrency = valueHTToReimburseInLocalCurrency;
            // The VAT claim totals are kept apart from the plain VAT totals, and each has its own
            // three currency forms.
            TotalVATClaimValue = totalVATClaimValue;
            TotalVATClaimValueInCurrency = totalVATClaimValueInCurrency;
            TotalVATClaimValueInLocalCurrency = totalVATClaimValueInLocalCurrency;
            TotalVATValue = totalVATValue;
            TotalVATValueInCurrency = totalVATValueInCurrency;
            TotalVATValueInLocalCurrency = totalVATValueInLocalCurrency;
            // The code handles at most four VAT lines. Each line holds a rate, value, base, code
            // and claim rate, plus a value to reimburse in the three currency forms.
            VAT1Rate = vat1Rate;
            VAT1Value = vat1Value;
            VAT1Base = vat1Base;
            VAT1Code = vat1Code;
            VAT1ClaimRate = vat1ClaimRate;
            ValueToReimburseForVAT1 = valueToReimburseForVAT1;
            ValueToReimburseInCurrencyForVAT1 = valueToReimburseInCurrencyForVAT1;
            ValueToReimburseInLocalCurrencyForVAT1 = valueToReimburseInLocalCurrencyForVAT1;
            // VAT line 2 follows the same eight-field layout as line 1.
            VAT2Rate = vat2Rate;
            VAT2Value = vat2Value;
            VAT2Base = vat2Base;
            VAT2Code = vat2Code;
            VAT2ClaimRate = vat2ClaimRate;
            ValueToReimburseForVAT2 = valueToReimburseForVAT2;
            ValueToReimburseInCurrencyForVAT2 = valueToReimburseInCurrencyForVAT2;
            ValueToReimburseInLocalCurrencyForVAT2 = valueToReimburseInLocalCurrencyForVAT2;
            // VAT line 3 follows the same eight-field layout as line 1.
            VAT3Rate = vat3Rate;
            VAT3Value = vat3Value;
            VAT3Base = vat3Base;
            VAT3Code = vat3Code;
            VAT3ClaimRate = vat3ClaimRate;
            ValueToReimburseForVAT3 = valueToReimburseForVAT3;
            ValueToReimburseInCurrencyForVAT3 = valueToReimburseInCurrencyForVAT3;
            ValueToReimburseInLocalCurrencyForVAT3 = valueToReimburseInLocalCurrencyForVAT3;
            // VAT line 4 is the last one; a fifth line would need new parameters and new members.
            VAT4Rate = vat4Rate;
            VAT4Value = vat4Value;
            VAT4Base = vat4Base;
            VAT4Code = vat4Code;
            VAT4ClaimRate = vat4ClaimRate;
            ValueToReimburseForVAT4 = valueToReimburseForVAT4;
            ValueToReimburseInCurrencyForVAT4 = valueToReimburseInCurrencyForVAT4;
            ValueToReimburseInLocalCurrencyForVAT4 = valueToReimburseInLocalCurrencyForVAT4;
        }

        /// <summary>
        /// The cost account.
        /// </summary>
        [DataMember]
        [Description("The cost account.")]
        public string CostAccount { get; set; }

        /// <summary>
        /// The VAT acount.
        /// </summary>
        [DataMember]
        [Description("The VAT acount.")]
        public string VatAccount { get; set; }

        /// <summary>
        /// The TTC account.
        /// </summary>
        [DataMember]
        [Description("The TTC account.")]
        public string TTCAccount { get; set; }

        /// <summary>
        /// The journal code.
        /// </summary>
        [DataMember]
        [Description("The journal code.")]
        public string JournalCode { get; set; }

        /// <summary>
        /// The VAT claim rate.
        /// </summary>
        [DataMember]
        [Description("The VAT claim rate.")]
        public string VATClaimRate { get; set; }

        /// <summary>
        /// The TTC value in the currency of the expense.
        /// </summary>
        [DataMember]
        [Description("The TTC value in the currency of the expense.")]
        public string ValueTTC { get; set; }

        /// <summary>
        /// The TTC value in the currency of the company.
        /// </summary>
        [DataMember]
        [Description("The TTC value in the currency of the company.")]
        public string ValueTTCInCurrency { get; set; }

        /// <summary>
        /// The TTC value in the currency of the user.
        /// </summary>
        [DataMember]
        [Description("The TTC value in the currency of the user.")]
        public string ValueTTCInLocalCurrency { get; set; }

        /// <summary>
        /// The value to be reimbursed in the currency of the expense.
        /// </summary>
        [DataMember]
        [Description("The value to be reimbursed in the currency of the expense.")]
        public string ValueToReimburse { get; set; }

        /// <summary>
        /// The value to be reimbursed in the currency of the company.
        /// </summary>
        [DataMember]
        [Description("The value to be reimbursed in the currency of the company.")]
        public string ValueToReimburseInCurrency { get; set; }

        /// <summary>
        /// The value to be reimbursed in the currency of the user.
        /// </summary>
        [DataMember]
        [Description("The value to be reimbursed in the currency of the user.")]
        public string ValueToReimburseInLocalCurrency { get; set; }

        /// <summary>
        /// The HT value in the currency of the expense.
        /// </summary>
        [DataMember]
        [Description("The HT value in the currency of the expense.")]
        public string ValueHT { get; set; }

        /// <summary>
        /// The HT value in the currency of the company.
        /// </summary>
        [DataMember]
        [Description("The HT value in the currency of the company.")]
        public string ValueHTInCurrency { get; set; }

        /// <summary>
        /// The HT value in the currency of the user.
        /// </summary>
        [DataMember]
        [Description("The HT value in the currency of the user.")]
        public string ValueHTInLocalCurrency { get; set; }

        /// <summary>
        /// The HT value to be reimbursed in the currency of the expense.
        /// </summary>
        [DataMember]
        [Description("The HT value to be reimbursed in the currency of the expense.")]
        public string ValueHTToReimburse { get; set; }

        /// <summary>
        /// The HT value to be reimbursed in the currency of the company.
        /// </summary>
        [DataMember]
        [Description("The HT value to be reimbursed in the currency of the company.")]
        public string ValueHTToReimburseInCurrency { get; set; }

        /// <summary>
        /// The HT value to be reimbursed in the currency of the user.
        /// </summary>
        [DataMember]
        [Description("The HT value to be reimbursed in the currency of the user.")]
        public string ValueHTToReimburseInLocalCurrency { get; set; }

        /// <summary>
        /// The total recoverable VAT in the currency of the expense.
        /// </summary>
        [DataMember]
        [Description("The total recoverable VAT in the currency of the expense.")]
        public string TotalVATClaimValue { get; set; }

        /// <summary>
        /// The total recoverable VAT in the currency of the company.
        /// </summary>
        [DataMember]
        [Description("The total recoverable VAT in the currency of the company.")]
        public string TotalVATClaimValueInCurrency { get; set; }

        /// <summary>
        /// The total recoverable VAT in the currency of the user.
        /// </summary>
        [DataMember]
        [Description("The total recoverable VAT in the currency of the user.")]
        public string TotalVATClaimValueInLocalCurrency { get; set; }

        /// <summary>
        /// The total recoverable VAT in the currency of the expense.
        /// </summary>
        [DataMember]
        [Description("The total recoverable VAT in the currency of the expense.")]
        public string TotalVATValue { get; set; }

        /// <summary>
        /// The total recoverable VAT in the currency of the company.
        /// </summary>
        [DataMember]
        [Description("The total recoverable VAT in the currency of the company.")]
        public string TotalVATValueInCurrency { get; set; }

        /// <summary>
        /// The total VAT in the currency of the user.
        /// </summary>
        [DataMember]
        [Description("The total VAT in the currency of the user.")]
        public string TotalVATValueInLocalCurrency { get; set; }

        /// <summary>
        /// The rate of VAT1.
        /// </summary>
        [DataMember]
        [Description("The rate of VAT1.")]
        public string VAT1Rate { get; set; }

        /// <summary>
        /// The value of VAT1.
        /// </summary>
        [DataMember]
        [Description("The value of VAT1.")]
        public string VAT1Value { get; set; }

        /// <summary>
        /// The base of VAT1.
        /// </summary>
        [DataMember]
        [Description("The base of VAT1.")]
        public string VAT1Base { get; set; }

        /// <summary>
        /// The code of VAT1.
        /// </summary>
        [DataMember]
        [Description("The code of VAT1.")]
        public string VAT1Code { get; set; }

        /// <summary>
        /// The claim rate of VAT1.
        /// </summary>
        [DataMember]
        [Description("The claim rate of VAT1.")]
        public string VAT1ClaimRate { get; set; }

        /// <summary>
        /// The value to be reimbursed in the currency of the expense for VAT1.
        /// </summary>
        [DataMember]
        [Description("The value to be reimbursed in the currency of the expense for VAT1.")]
        public string ValueToReimburseForVAT1 { get; set; }

        /// <summary>
        /// The value to be reimbursed in the currency of the company for VAT1.
        /// </summary>
        [DataMember]
        [Description("The value to be reimbursed in the currency of the company for VAT1.")]
        public string ValueToReimburseInCurrencyForVAT1 { get; set; }

        /// <summary>
        /// The value to be reimbursed in the currency of the user for VAT1.
        /// </summary>
        [DataMember]
        [Description("The value to be reimbursed in the currency of the user for VAT1.")]
        public string ValueToReimburseInLocalCurrencyForVAT1 { get; set; }

        /// <summary>
        /// The rate of VAT2.
        /// </summary>
        [DataMember]
        [Description("The rate of VAT2.")]
        public string VAT2Rate { get; set; }

        /// <summary>
        /// The value of VAT2.
        /// </summary>
        [DataMember]
        [Description("The value of VAT2.")]
        public string VAT2Value { get; set; }

        /// <summary>
        /// The base of VAT2.
        /// </summary>
        [DataMember]
        [Description("The base of VAT2.")]
        public string VAT2Base { get; set; }

        /// <summary>
        /// The code of VAT2.
        /// </summary>
        [DataMember]
        [Description("The code of VAT2.")]
        public string VAT2Code { get; set; }

        /// <summary>
        /// The claim rate of VAT2.
        /// </summary>
        [DataMember]
        [Description("The claim rate of VAT2.")]
        public string VAT2ClaimRate { get; set; }

        /// <summary>
        /// The value to be reimbursed in the currency of the expense for VAT2.
        /// </summary>
        [DataMember]
        [Description("The value to be reimbursed in the currency of the expense for VAT2.")]
        public string ValueToReimburseForVAT2 { get; set; }

        /// <summary>
        /// The value to be reimbursed in the currency of the company for VAT2.
        /// </summary>
        [DataMember]
        [Description("The value to be reimbursed in the currency of the company for VAT2.")]
        public string ValueToReimburseInCurrencyForVAT2 { get; set; }

        /// <summary>
        /// The value to be reimbursed in the currency of the user for VAT2.
        /// </summary>
        [DataMember]
        [Description("The value to be reimbursed in the currency of the user for VAT2.")]
        public string ValueToReimburseInLocalCurrencyForVAT2 { get; set; }

        /// <summary>
        /// The rate of VAT3.
        /// </summary>
        [DataMember]
        [Description("The rate of VAT3.")]
        public string VAT3Rate { get; set; }

        /// <summary>
        /// The value of VAT3.
        /// </summary>
        [DataMember]
        [Description("The value of VAT3.")]
        public string VAT3Value { get; set; }

        /// <summary>
        /// The base of VAT3.
        /// </summary>
        [DataMember]
        [Description("The base of VAT3.")]
        public string VAT3Base { get; set; }

        /// <summary>
        /// The code of VAT3.
        /// </summary>
        [DataMember]
        [Description("The code of VAT3.")]
        public string VAT3Code { get; set; }

        /// <summary>
        /// The claim rate of VAT3.
        /// </summary>
        [DataMember]
        [Description("The claim rate of VAT3.")]
        public string VAT3ClaimRate { get; set; }

        /// <summary>
        /// The value to be reimbursed in the currency of the expense for VAT3.
        /// </summary>
        [DataMember]
        [Description("The value to be reimbursed in the currency of the expense for VAT3.")]
        public string ValueToReimburseForVAT3 { get; set; }

        /// <summary>
        /// The value to be reimbursed in the currency of the company for VAT3.
        /// </summary>
        [DataMember]
        [Description("The value to be reimbursed in the currency of the company for VAT3.")]
        public string ValueToReimburseInCurrencyForVAT3 { get; set; }

        /// <summary>
        /// The value to be reimbursed in the currency of the user for VAT3.
        /// </summary>
        [DataMember]
        [Description("The value to be reimbursed in the currency of the user for VAT3.")]
        public string ValueToReimburseInLocalCurrencyForVAT3 { get; set; }

        /// <summary>
        /// The rate of VAT4.
        /// </summary>
        [DataMember]
        [Description("The rate of VAT4.")]
        public string VAT4Rate { get; set; }

        /// <summary>
        /// The value of VAT4.
        /// </summary>
        [DataMember]
        [Description("The value of VAT4.")]
        public string VAT4Value { get; set; }

        /// <summary>
        /// The base of VAT4.
        /// </summary>
        [DataMember]
        [Description("The base of VAT4.")]
        public string VAT4Base { get; set; }

        /// <summary>
        /// The code of VAT4.
        /// </summary>
        [DataMember]
        [Description("The code of VAT4.")]
        public string VAT4Code { get; set; }

        /// <summary>
        /// The claim rate of VAT4.
        /// </summary>
        [DataMember]
        [Description("The claim rate of VAT4.")]
        public string VAT4ClaimRate { get; set; }

        /// <summary>
        /// The value to be reimbursed in the currency of the expense for VAT4.
        /// </summary>
        [DataMember]
        [Description("The value to be reimbursed in the currency of the expense for VAT4.")]
        public string ValueToReimburseForVAT4 { get; set; }

        /// <summary>
        /// The value to be reimbursed in the currency of the company for VAT4.
        /// </summary>
        [DataMember]
        [Description("The value to be reimbursed in the currency of the company for VAT4.")]
        public string ValueToReimburseInCurrencyForVAT4 { get; set; }

        /// <summary>
        /// The value to be reimbursed in the currency of the user for VAT4.
        /// </summary>
        [DataMember]
        [Description("The value to be reimbursed in the currency of the user for VAT4.")]
        public string ValueToReimburseInLocalCurrencyForVAT4 { get; set; }
    }
}
