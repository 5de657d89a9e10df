/*
 * Builds the serializable form of a rule that an expense fails: it takes every member from the
 * source rule, then swaps in the name and description for the requested language and records the
 * budget and currency that applied.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// A rule an expense breaks, named in the user's language, with the budget and currency of the
    /// rule that applied.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BrokenRule : Rule
    {
        public BrokenRule()
        {
        }

        public BrokenRule(Rule rule, string language, Tuple<string, decimal?> budgetInCurrency)
        {
            // This call runs first so that the assignments below take precedence over whatever it
            // sets.
            this.MemberwiseUpdateUsing(rule);
            var names = rule.GetRuleNames();
            // The language is lower-cased to match the map's keys. A null language, a missing
            // entry or a blank translation leaves Name as it was.
            if (language != null && names != null && names.TryGetValue(language.ToLowerInvariant(), out var name) && !string.IsNullOrWhiteSpace(name))
                Name = name;
            var descriptions = rule.GetRuleDescription();
            if (language != null && descriptions != null && descriptions.TryGetValue(language.ToLowerInvariant(), out var description) && !string.IsNullOrWhiteSpace(description))
                Description = description;
            RuleCurrency = budgetInCurrency?.Item1;
            // A null tuple, or a null budget inside it, falls back to the rule's flat Budget. For
            // example, ("EUR", null) gives RuleCurrency "EUR" and RuleBudget equal to rule.Budget.
            RuleBudget = budgetInCurrency?.Item2 ?? rule.Budget;
        }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string RuleCurrency { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public decimal? RuleBudget { get; set; }
    }
}
