/*
 * Describes a company spending rule as both a SQLite row and a data contract: what expenses it
 * covers, over which period, and the budget it allows. Its localized names, descriptions and
 * budgets are kept as JSON text. GetRuleNames and GetRuleDescription parse the language maps.
 * GetCurrenciesOrUnitWithBudget and GetRuleCurrencyWithBudget turn the budget map, or the flat
 * Budget when there is no map, into the budget for a currency or a distance unit. BrokenRule
 * combines these to show a failed rule in the user's language with the budget that applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Bratera.Helpers;
using Bratera.Service.Common;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Helpers;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// A spending rule of the company: which expenses it applies to (category, countries, period,
    /// custom fields ...) and the budget per currency, or per distance unit, it allows.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Rule : ABindableWithSyncState, IWithId, IPersistentObject, IWithCompanyId
    {
        /// <summary>
        /// Column names come from nameof, so renaming a property also renames its stored column.
        /// </summary>
        [Column(nameof(Company_Id))]
        [DataMember]
        public Guid Company_Id { get; set; }

        /// <summary>
        /// Default wording. BrokenRule replaces it with the NameStr entry for the user's language
        /// when that entry is not blank.
        /// </summary>
        [Column(nameof(Name))]
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// JSON map from a lower-case language code to the rule name in that language.
        /// </summary>
        [Column(nameof(NameStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string NameStr { get; set; }

        [Column(nameof(Description))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Description { get; set; }

        [Column(nameof(DescriptionForCredit))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string DescriptionForCredit { get; set; }

        /// <summary>
        /// JSON map from a lower-case language code to the rule description in that language.
        /// </summary>
        [Column(nameof(DescriptionStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string DescriptionStr { get; set; }

        [Column(nameof(ExternalId))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ExternalId { get; set; }

        [Column(nameof(IsActive))]
        [DataMember]
        public bool IsActive { get; set; }

        [Column(nameof(Remove))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? Remove { get; set; }

        /// <summary>
        /// The element (mission ...) the rule is tied to, when it is not a company rule.
        /// </summary>
        [Column(nameof(Entity_Id))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? Entity_Id { get; set; }

        [Column(nameof(RuleType))]
        [DataMember]
        public RuleType RuleType { get; set; }

        /// <summary>
        /// IsRequired is false, but default values are still emitted, so the default element type
        /// is written too. IsInvoiceRuleElementType and IsVirtualCardRuleElementType test this
        /// value.
        /// </summary>
        [Column(nameof(RuleElementType))]
        [DataMember(IsRequired = false)]
        public RuleElementType RuleElementType { get; set; }

        [Column(nameof(RuleOrder))]
        [DataMember(IsRequired = false)]
        public int RuleOrder { get; set; }

        /// <summary>
        /// Passed to RulesHelpers.IsAnAmountRule to choose whether budgets are keyed by currency or
        /// by the unit's name.
        /// </summary>
        [Column(nameof(Unit))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public RuleUnitEnum? Unit { get; set; }

        /// <summary>
        /// Flat budget used when CurrenciesWithBudgetStr gives no entries. BrokenRule also falls
        /// back to it when no budget was matched.
        /// </summary>
        [Column(nameof(Budget))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public decimal? Budget { get; set; }

        /// <summary>
        /// JSON map from a currency code (or a distance unit) to the budget in it.
        /// </summary>
        [Column(nameof(CurrenciesWithBudgetStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string CurrenciesWithBudgetStr { get; set; }

        [Column(nameof(ForAllCompany))]
        [DataMember]
        public bool ForAllCompany { get; set; }

        [Column(nameof(AppliedTo))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public AppliedTo? AppliedTo { get; set; }

        [Column(nameof(AppliedToStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string AppliedToStr { get; set; }

        [Column(nameof(IntervalType))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public IntervalTypeEnum? IntervalType { get; set; }

        [Column(nameof(PeriodType))]
        [DataMember(IsRequired = false)]
        public PeriodType PeriodType { get; set; }

        [Column(nameof(StartPeriodDate))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? StartPeriodDate { get; set; }

        [Column(nameof(EndPeriodDate))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? EndPeriodDate { get; set; }

        [Column(nameof(DynamicPeriodType))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public IntervalTypeEnum? DynamicPeriodType { get; set; }

        [Column(nameof(StartDynamicPeriod))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? StartDynamicPeriod { get; set; }

        [Column(nameof(CategoryRuleType))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public CategoryRuleType? CategoryRuleType { get; set; }

        [Column(nameof(Category_Id))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? Category_Id { get; set; }

        [Column(nameof(ParentCategory_Id))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? ParentCategory_Id { get; set; }

        [Column(nameof(IncludedCountries))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string IncludedCountries { get; set; }

        [Column(nameof(ExcludedCountries))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ExcludedCountries { get; set; }

        [Column(nameof(IsBillable))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? IsBillable { get; set; }

        [Column(nameof(ToReimburse))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? ToReimburse { get; set; }

        [Column(nameof(WithCoworker))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? WithCoworker { get; set; }

        [Column(nameof(WithContact))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? WithContact { get; set; }

        [Column(nameof(CustomFieldsStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string CustomFieldsStr { get; set; }

        [Column(nameof(AllowExceptions))]
        [DataMember(IsRequired = false)]
        public bool? AllowExceptions { get; set; }

        [Column(nameof(Departure))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public FavoriteTypeEnum? Departure { get; set; }

        [Column(nameof(Arrival))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public FavoriteTypeEnum? Arrival { get; set; }

        [Column(nameof(CanTriggerWorkflow))]
        [DataMember(IsRequired = false)]
        public bool? CanTriggerWorkflow { get; set; }

        [Column(nameof(CanTriggerWorkflowWithExceptions))]
        [DataMember(IsRequired = false)]
        public bool? CanTriggerWorkflowWithExceptions { get; set; }

        [Column(nameof(InvoicesNumberLimit))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? InvoicesNumberLimit { get; set; }

        [Column(nameof(ApplyOnCredits))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? ApplyOnCredits { get; set; }

        [Column(nameof(AbsenceTypes))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public AbsenceTypes? AbsenceTypes { get; set; }

        /// <summary>
        /// Wording set when the rule is skipped because of an absence (not stored).
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public string absenceRuleNameStr { get; set; }

        /// <summary>
        /// Description counterpart of absenceRuleNameStr; like it, it is neither stored nor
        /// serialized.
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public string absenceDescriptionStr { get; set; }

        /// <summary>
        /// Each test compares against a single element type, so a rule never passes both.
        /// </summary>
        public bool IsInvoiceRuleElementType() => RuleElementType == RuleElementType.Invoices;

        public bool IsVirtualCardRuleElementType() => RuleElementType == RuleElementType.VirtualCards;

        /// <summary>
        /// Each call parses the JSON again and returns a new map, or null for blank text. Edits to
        /// the map are not saved back to NameStr.
        /// </summary>
        public Dictionary<string, string> GetRuleNames() => GetLanguageDictionary(NameStr);

        public Dictionary<string, string> GetRuleDescription() => GetLanguageDictionary(DescriptionStr);

        /// <summary>
        /// Inverse of GetRuleDescription. A null map clears DescriptionStr. An empty map is still
        /// serialized, so DescriptionStr becomes non-blank and GetRuleDescription later returns an
        /// empty map rather than null.
        /// </summary>
        public void SetRuleDescriptionStr(Dictionary<string, string> descriptions)
        {
            DescriptionStr = descriptions == null ? null : descriptions.ToSerializedString(SerializationType.Json);
        }

        /// <summary>
        /// The budgets by currency (or distance unit); without any, the rule's Budget under the
        /// company currency for an amount rule, or under the unit's name.
        /// </summary>
        public Dictionary<string, decimal?> GetCurrenciesOrUnitWithBudget(string companyCurrency)
        {
            // Blank text means no map. Text that parses to null is treated the same way by the
            // check below.
            var currenciesWithBudget = string.IsNullOrWhiteSpace(CurrenciesWithBudgetStr)
                ? null
                : CurrenciesWithBudgetStr.FromSerializedString<Dictionary<string, decimal?>>(SerializationType.Json);

            if (currenciesWithBudget == null || currenciesWithBudget.Count == 0)
            {
                // Amount rules fall back to the company currency; other rules use the unit's name.
                // For example, Budget 50 with company currency "eur" gives { "EUR": 50 }.
                var key = RulesHelpers.IsAnAmountRule(Unit) ? companyCurrency : Unit?.ToString();
                // A null key (an amount rule with no company currency, or no unit) yields an empty
                // map, because a dictionary cannot hold a null key.
                return key == null ? new Dictionary<string, decimal?>() : new Dictionary<string, decimal?> { { key.ToUpperInvariant(), Budget } };
            }

            // Keys are upper-cased so lookups do not depend on how they were stored. Two stored
            // keys that differ only in case would make ToDictionary throw. Null budgets are kept
            // as they are.
            return currenciesWithBudget.ToDictionary(kvp => kvp.Key.ToUpperInvariant(), kvp => kvp.Value);
        }

        /// <summary>
        /// The currency (or unit) and budget of the rule matching the given currency; without
        /// budgets by currency, the rule's Budget as GetCurrenciesOrUnitWithBudget answers it;
        /// (null, null) when the rule has no budget in it.
        /// </summary>
        public Tuple<string, decimal?> GetRuleCurrencyWithBudget(string currency)
        {
            // The key is the currency argument for an amount rule and the unit's name otherwise,
            // so for unit rules the currency argument does not affect the key.
            var key = RulesHelpers.IsAnAmountRule(Unit) ? currency : Unit?.ToString();
            if (!string.IsNullOrWhiteSpace(CurrenciesWithBudgetStr))
            {
                var currenciesWithBudget = CurrenciesWithBudgetStr.FromSerializedString<Dictionary<string, decimal?>>(SerializationType.Json);
                // A match keeps the map's own spelling: a stored "eur" is returned as "eur" even
                // when "EUR" is asked for.
                var match = currenciesWithBudget?.FirstOrDefault(kvp => key != null && string.Equals(kvp.Key, key, StringComparison.OrdinalIgnoreCase));
                // A miss gives the default pair, whose null Key sends the code to the fallback
                // below.
                if (match?.Key != null)
                    return new Tuple<string, decimal?>(match.Value.Key, match.Value.Value);
            }

            // When the map exists but lacks the key, this rebuilds the same map and misses again,
            // so the result is (null, null). Only an absent or empty map reaches the flat Budget.
            var budget = GetCurrenciesOrUnitWithBudget(currency).FirstOrDefault(kvp => key != null && string.Equals(kvp.Key, key, StringComparison.OrdinalIgnoreCase));
            // The key is returned as passed in, not upper-cased. For example, Budget 30 with no
            // map and currency "usd" gives ("usd", 30).
            return new Tuple<string, decimal?>(budget.Key == null ? null : key, budget.Value);
        }

        /// <summary>
        /// Reads everything from the rule argument, not from this instance. The currency argument
        /// stands in for the company currency when the budgets are built, and the helper writes the
        /// text from them.
        /// </summary>
        public string GetDescription(string language, string currency, Rule rule, bool forCredit = false, DistanceUnitEnum? userMileageDistanceUnit = null)
        {
            return RulesHelpers.GetRulesDescription(language, currency, rule.GetCurrenciesOrUnitWithBudget(currency), rule, null, forCredit, userMileageDistanceUnit);
        }

        /// <summary>
        /// Blank text gives null, so callers must check for null before looking up a language.
        /// </summary>
        private static Dictionary<string, string> GetLanguageDictionary(string languagesStr)
        {
            return string.IsNullOrWhiteSpace(languagesStr) ? null : languagesStr.FromSerializedString<Dictionary<string, string>>(SerializationType.Json);
        }
    }
}
