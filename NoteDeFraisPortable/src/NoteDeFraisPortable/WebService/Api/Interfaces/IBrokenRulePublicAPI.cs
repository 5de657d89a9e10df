/*
 * Declares the public API view of a rule as get/set properties: its id and texts, an optional
 * budget with currency, its rule, element and interval types, language, and a company-wide flag.
 */
using System;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Api.Interfaces;

public interface IBrokenRulePublicAPI
{
	Guid Id { get; set; }
	string Name { get; set; }
	string Description { get; set; }
	string DescriptionForCredit { get; set; }
	decimal? Budget { get; set; }
	RuleType RuleType { get; set; }
	string Currency { get; set; }
	bool? AllowExceptions { get; set; }
	RuleElementType? RuleElementType { get; set; }
	IntervalTypeEnum? IntervalType { get; set; }
	/// <summary>
	/// String is the same type as the string keyword used by the other members.
	/// </summary>
	String Language { get; set; }
	/// <summary>
	/// A single currency and budget pair; the budget may be null.
	/// </summary>
	Tuple<String, decimal?> RuleCurrenciesWithBudget { get; set; }
	
	bool ForAllCompany { get; set; }
}
