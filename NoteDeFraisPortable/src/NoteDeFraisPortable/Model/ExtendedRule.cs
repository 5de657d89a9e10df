/*
 * Builds a serializable, display-ready copy of a Rule. It adds the caller's tags and the budget
 * and currency resolved for a requested currency, and the second constructor also adds a localized
 * category name and icon. Both copy constructors first force ForAllCompany to true when the rule
 * has no per-currency budget string, and they write that value back into the source rule as well.
 * GetName chooses a category name by language, with the English name as the fallback at each step,
 * reading the JSON dictionary in ExtraLanguagesStr for languages other than English and French.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using Bratera.Helpers;
using NoteDeFraisPortable.Helpers;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/VelmemexTechData")]
    public class ExtendedRule : Rule
	{
		[JsonConstructor]
		public ExtendedRule () : base() { }

		/// <summary>
		/// The rule must not be null, because its fields are read on the first line.
		/// </summary>
		public ExtendedRule (Rule rule, List<Tag> tags, string currency)
		{
            // This assigns to the caller's rule, not only to this copy, so any later use of that
            // rule sees the changed ForAllCompany.
            rule.ForAllCompany = string.IsNullOrEmpty(rule.CurrenciesWithBudgetStr) || rule.ForAllCompany;
            this.ForAllCompany = rule.ForAllCompany;
			// Item1 is a currency and Item2 a budget for the requested currency. A null Item2
			// means RuleBudget falls back to the rule's general Budget.
			var tuple = rule.GetRuleCurrencyWithBudget(currency);
			var budget = tuple.Item2;
			this.RuleBudget = budget.HasValue ? budget : rule.Budget;
			// If no currency was resolved, an amount rule takes the requested currency, but any
			// other rule takes the name of its unit. In that case RuleCurrency holds a unit name
			// rather than a currency.
			this.RuleCurrency = tuple.Item1 ?? ((rule.Unit.IsAnAmountRule()) ? currency : rule.Unit.ToString());
			this.Company_Id = rule.Company_Id;
			this.Id = rule.Id;
			this.Name = rule.Name;
			this.AppliedTo = rule.AppliedTo;
			this.Budget = rule.Budget;
			this.AppliedToStr = rule.AppliedToStr;
			this.CurrenciesWithBudgetStr = rule.CurrenciesWithBudgetStr;
			this.CreationVersion = rule.CreationVersion;
			this.Description = rule.Description;
			this.DescriptionForCredit = rule.DescriptionForCredit;
			this.EndPeriodDate = rule.EndPeriodDate;
			this.IsActive = rule.IsActive;
			this.PeriodType = rule.PeriodType;
			this.CustomFieldsStr = rule.CustomFieldsStr;
			this.RuleOrder = rule.RuleOrder;
			this.RuleType = rule.RuleType;
			this.StartPeriodDate = rule.StartPeriodDate;
			this.SyncState = rule.SyncState;
			this.SyncVersion = rule.SyncVersion;
			this.CategoryRuleType = rule.CategoryRuleType;
			this.Category_Id = rule.Category_Id;
			this.IncludedCountries = rule.IncludedCountries;
			this.ExcludedCountries = rule.ExcludedCountries;
			this.IsBillable = rule.IsBillable;
			this.ToReimburse = rule.ToReimburse;
			this.WithCoworker = rule.WithCoworker;
			this.WithContact = rule.WithContact;
			this.AllowExceptions = rule.AllowExceptions;
			this.RuleElementType = rule.RuleElementType;
			// Tags come from the argument, not from the rule, so passing null leaves this copy
			// without tags.
			this.Tags = tags;
			this.IntervalType = rule.IntervalType;
			this.DescriptionStr = rule.DescriptionStr;
			this.NameStr = rule.NameStr;
			this.Arrival = rule.Arrival;
			this.Departure = rule.Departure;
			this.Unit = rule.Unit;
			this.CanTriggerWorkflow = rule.CanTriggerWorkflow;
			this.CanTriggerWorkflowWithExceptions = rule.CanTriggerWorkflowWithExceptions;
            this.InvoicesNumberLimit = rule.InvoicesNumberLimit;
            this.ExternalId = rule.ExternalId;
            this.ApplyOnCredits = rule.ApplyOnCredits;
            this.DynamicPeriodType = rule.DynamicPeriodType;
            this.StartDynamicPeriod = rule.StartDynamicPeriod;
            this.AbsenceTypes = rule.AbsenceTypes;
		}

		/// <summary>
		/// Copies the same fields as the other constructor and adds the category name and icon. Its
		/// currency fallback differs, as shown below.
		/// </summary>
		public ExtendedRule (Rule rule, List<Tag> tags, CategoryInDb category, string language, string currency)
		{
            rule.ForAllCompany = string.IsNullOrEmpty(rule.CurrenciesWithBudgetStr) || rule.ForAllCompany;
            this.ForAllCompany = rule.ForAllCompany;
            this.CurrenciesWithBudgetStr = rule.CurrenciesWithBudgetStr;
            var tuple = rule.GetRuleCurrencyWithBudget(currency);
			this.Company_Id = rule.Company_Id;
			this.Id = rule.Id;
			this.Name = rule.Name;
			this.AppliedTo = rule.AppliedTo;
			this.AppliedToStr = rule.AppliedToStr;
			var budget = tuple.Item2;
			this.RuleBudget = budget.HasValue ? budget : rule.Budget;
			this.CreationVersion = rule.CreationVersion;
			this.Description = rule.Description;
			this.DescriptionForCredit = rule.DescriptionForCredit;
			this.EndPeriodDate = rule.EndPeriodDate;
			this.IsActive = rule.IsActive;
			this.PeriodType = rule.PeriodType;
			this.CustomFieldsStr = rule.CustomFieldsStr;
			this.RuleOrder = rule.RuleOrder;
			this.RuleType = rule.RuleType;
			this.StartPeriodDate = rule.StartPeriodDate;
			this.SyncState = rule.SyncState;
			this.SyncVersion = rule.SyncVersion;
			this.CategoryRuleType = rule.CategoryRuleType;
			this.Category_Id = rule.Category_Id;
			this.IncludedCountries = rule.IncludedCountries;
			this.ExcludedCountries = rule.ExcludedCountries;
			this.IsBillable = rule.IsBillable;
			this.ToReimburse = rule.ToReimburse;
			this.WithCoworker = rule.WithCoworker;
			this.WithContact = rule.WithContact;
			this.AllowExceptions = rule.AllowExceptions;
			this.RuleElementType = rule.RuleElementType;
			this.Tags = tags;
			this.IntervalType = rule.IntervalType;
			this.DescriptionStr = rule.DescriptionStr;
			this.NameStr = rule.NameStr;
			this.Arrival = rule.Arrival;
			this.Departure = rule.Departure;
			this.Unit = rule.Unit;
			// The name is worked out only when a non-blank language and a category are both given.
			// Otherwise it stays null, which also keeps GetName from calling ToLowerInvariant on a
			// null language.
			this.RuleCategoryName = (!string.IsNullOrWhiteSpace(language) && category != null) ? this.GetName(language, category.Name_EN, category.Name_FR, category.ExtraLanguagesStr) : null;
			// The icon is null when no category is passed.
			this.RuleCategoryIcon = (category?.IconName);
			// Unlike the other constructor, the unit is ignored here: an unresolved currency
			// always falls back to the requested one.
			this.RuleCurrency = tuple.Item1 ?? currency;
			this.Budget = rule.Budget;
			this.CanTriggerWorkflow = rule.CanTriggerWorkflow;
			this.CanTriggerWorkflowWithExceptions = rule.CanTriggerWorkflowWithExceptions;
			this.InvoicesNumberLimit = rule.InvoicesNumberLimit;
            this.ExternalId = rule.ExternalId;
            this.ApplyOnCredits = rule.ApplyOnCredits;
            this.DynamicPeriodType = rule.DynamicPeriodType;
            this.StartDynamicPeriod = rule.StartDynamicPeriod;
            this.AbsenceTypes = rule.AbsenceTypes;
		}

		[DataMember, ExportableProperty("Integration.Object.Tags", 6, false, PlatformTypes.Backend | PlatformTypes.Web)]
		public List<Tag> Tags { get; set; }

		/// <summary>
		/// Neither copy constructor sets this, nor CustomField, CustomFieldValues, RuleCategoryName
		/// or RuleCategoryIcon in the first constructor, so they keep their defaults until a caller
		/// assigns them.
		/// </summary>
		[DataMember]
		public bool IsReadOnly { get; set; }

		[DataMember]
		public CustomField CustomField { get; set; }

		[DataMember]
		public List<CustomFieldValue> CustomFieldValues { get; set; }

		[DataMember]
		public string RuleCategoryName { get; set; }

		[DataMember]
		public string RuleCategoryIcon { get; set; }

		[DataMember, ExportableProperty("GenExport.DefaultKeys.Currency", 5, false, PlatformTypes.Backend | PlatformTypes.Web)]
		public string RuleCurrency { get; set; }

		[DataMember, ExportableProperty("GenExport.Rule.Budget", 4, false, PlatformTypes.Backend | PlatformTypes.Web)]
		public decimal? RuleBudget { get; set; }

        /// <summary>
        /// Case is ignored for the language. "en" returns the English name even when it is empty,
        /// and "fr" returns the French name unless it is null or empty. Any other language is
        /// looked up in ExtraLanguagesStr: language "DE" with {"de":"X"} gives "X", and a missing
        /// key gives English. A null language throws here.
        /// </summary>
        public string GetName(string language, string name_EN, string name_FR, string extraLanguagesStr)
        {
            string langToLower = language.ToLowerInvariant();
            switch (langToLower)
            {
                case "en":
                    return name_EN;
                case "fr":
                    return string.IsNullOrEmpty(name_FR) ? name_EN : name_FR;
                default:
                    if (string.IsNullOrWhiteSpace(extraLanguagesStr))
                        return name_EN;
                    // Any deserialization failure, such as malformed JSON, is swallowed and the
                    // English name is returned.
                    try
                    {
                        var dic = SerializationHelpers.FromSerializedString<Dictionary<string, string>>(extraLanguagesStr, SerializationType.Json);
                        return GetName(langToLower, dic, name_EN);
                    }
                    catch
                    {
                        return name_EN;
                    }
            }
        }

        /// <summary>
        /// The lookup is case-sensitive, so stored keys must be lowercase to match the lowercased
        /// language. A null name stored under a matching key is returned as null, not replaced by
        /// English.
        /// </summary>
        public string GetName(string langToLower, Dictionary<string, string> langDic, string name_EN)
        {
            if (langDic != null && langDic.TryGetValue(langToLower, out string name))
                return name;
            else
                return name_EN;
        }
    }
}
