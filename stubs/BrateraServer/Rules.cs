// Stand-in for the product's back-end server: the rules checked per period (rules/brokenRulesByInterval). The app
// posts the expense it is editing (as JSON, not kept); each live rule of the company checked per period that applies
// to it (the app's own RulesHelpers) sums, in each period holding the expense's days, the owner's held expenses it
// applies to, with the posted expense in place of the held one of the same id: amount rules their value, others their
// units, against the rule's budget. A rule over its budget comes back with those periods, as the app reads them.
using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Helpers;
using Bratera.Service;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;

namespace BrateraServer
{
    public sealed partial class Server
    {
        [Endpoint("rules/brokenRulesByInterval")]
        private object BrokenRulesByInterval(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<BrokenRulesWithIntervalResponse>(ResultCodeEnum.InvalidToken, "Session expired");
            var company = Store.Company(user.CompanyId);
            var invoice = call.Json<ExtendedInvoice>();
            var broken = new List<ExtendedRuleWithIntervals>();
            invoice.Category = invoice.Category_Id == null ? null : Store.FindLive("Category", invoice.Category_Id.Value, user.CompanyId)?.Inner<Category>();
            var rules = Store.OfCompany("Rule", user.CompanyId).Select(i => i.Inner<Rule>()).Where(RulesHelpers.IsEligibleRuleByInterval).ToList();
            if (invoice.Category == null || invoice.DateInvoice == null || rules.Count == 0)
                return new BrokenRulesWithIntervalResponse(ResultCodeEnum.Success, broken);
            var ownerId = Guid.TryParse(call["ownerId"], out var owner) ? owner : user.Id;
            bool.TryParse(call["missionClosed"], out var missionClosed);
            var expenses = Store.OfCompany("Invoice", user.CompanyId).Where(i => i.UserId == ownerId && Guid.Parse(i.Id) != invoice.Id)
                .Select(i => Store.ExtendedInvoice(i, user)).Where(i => i.Category != null).Append(invoice).ToList();

            foreach (var rule in rules)
            {
                // A company-wide rule counts in the company's currency, another in the expense's.
                var extended = new ExtendedRule(rule, null, rule.ForAllCompany || string.IsNullOrEmpty(rule.CurrenciesWithBudgetStr) ? company.Currency : invoice.Currency);
                var counted = RulesHelpers.GetAffectedInvoices(extended, expenses, extended.GetRuleCurrencyWithBudget(extended.RuleCurrency), null, company.Settings, null, user.Language);
                if (RulesHelpers.ShouldNotApplyRule(extended, invoice.Value, missionClosed) || !counted.Contains(invoice))
                    continue;
                var intervals = new List<RuleInterval>();
                foreach (var (start, end) in RulesHelpers.GetAllIntervalsFromDateInvoice(invoice, extended, invoice.Category, company.Settings))
                {
                    decimal ValueOf(ExtendedInvoice i) => extended.Unit.IsAnAmountRule()
                        ? RulesHelpers.GetInvoiceValueByRule(i, extended, start, end, i == invoice, extended.RuleCurrency, company.Settings)
                        : i.GetDateInvoice() >= start && i.GetDateInvoice() <= end ? i.GetUnits() : 0;
                    var others = counted.Where(i => i != invoice).Sum(ValueOf);
                    var own = ValueOf(invoice);
                    if (RulesHelpers.IsLimitValueBroken(extended, others + own, null, null, null, extended.RuleBudget))
                        intervals.Add(new RuleInterval(others, own, Math.Max(0, Math.Min(own, (extended.RuleBudget ?? 0) - others)), start, end));
                }
                if (intervals.Count > 0)
                    broken.Add(new ExtendedRuleWithIntervals(extended, intervals));
            }
            return new BrokenRulesWithIntervalResponse(ResultCodeEnum.Success, broken);
        }
    }
}
