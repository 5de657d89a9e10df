/*
 * Checks an expense being entered against the company's expense rules and turns the rule that wins
 * into a user-facing RulesResult. CheckRules is the entry point: it cancels any check still
 * running on the view model, filters the per-invoice rules locally (DoCheckRules →
 * GetAffectedRules → IsMatched → IsMatchedWithoutBudget, CheckRuleAbsence, IsLimitValueBroken),
 * and ranks the matches in GetHightestAffectedRule through SortRules. When rules that cumulate
 * over a day, week, month, year or custom period may outrank the local winner, it also asks the
 * web service for broken interval rules, and that answer takes precedence. Two pieces of
 * view-model state are shared between calls, each behind its own static lock: the list of pending
 * cancellation tokens and CurrentInvoiceAffectedRules. The remaining helpers compute interval
 * boundaries, split an invoice's value across intervals, and build localized rule descriptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service;
using Bratera.Service.Client;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using Bratera.Service.Common;
using Bratera.Service.Common.Model.Mileages;

namespace Bratera.Helpers
{
    public static class RulesHelpers
    {
        /// <summary>
        /// Guards model.RulesCancellationTokens. The field is static, so a single lock is shared by
        /// every view model and every thread that runs CheckRules.
        /// </summary>
        private static object _rulesCancellationTokensLock = new object();
        /// <summary>
        /// Guards model.CurrentInvoiceAffectedRules. CheckRules resets that list at its start, and
        /// GetHightestAffectedRule either replaces it or adds to it, possibly from the awaited
        /// period check.
        /// </summary>
        private static readonly object lockObjectForInvoicesAffectedRules = new object();

        /// <summary>
        /// Decides whether CheckRules needs the server-side interval check. It returns false when
        /// there is no category or no rule, and true whenever the company allows multiple rules at
        /// the same time. Otherwise it looks for an interval rule that targets this category and
        /// could outrank the rule the local check chose.
        /// </summary>
        public static bool ShouldCheckRulesPerPeriod(List<ExtendedRule> extendedRules, Category category, ExtendedRule highestRule, Dictionary<string, string> companySettings)
        {
            if (category == null || extendedRules.IsNullOrEmpty())
            {
                return false;
            }

            if (SettingsHelpers.HasMultipleRulesAtTheSameTime(companySettings))
            {
                return true;
            }

            // A rule counts when it has a real interval (not null, not Invoice) and it targets the
            // category, the category's direct parent, all categories, all-except-mileage, or
            // mileage when the category is a mileage one. The all-except-mileage case is not
            // narrowed by the category here.
            var rules = extendedRules.Where(rule =>
                rule.IntervalType != null
                && rule.IntervalType != IntervalTypeEnum.Invoice
                && ((rule.Category_Id == category.Id)
                    || (category.ParentCategory_Id != null && rule.Category_Id == category.ParentCategory_Id)
                    || rule.CategoryRuleType == CategoryRuleType.All
                    || rule.CategoryRuleType == CategoryRuleType.AllExceptMileage
                    || (category.IsMileage() && rule.CategoryRuleType == CategoryRuleType.Mileage)));

            if (rules.IsNullOrEmpty())
            {
                return false;
            }

            // When no local rule was broken, any matching interval rule could produce a result, so
            // the server is asked.
            if (highestRule == null)
            {
                return true;
            }

            // A period rule can only change the outcome if it has a higher RuleOrder or is
            // Mandatory, because SortRules puts every Mandatory rule ahead of the others whatever
            // its order. For example, a local winner with order 3 and a Warning period rule with
            // order 2 gives false.
            return rules.Any(rule => rule.RuleOrder > highestRule.RuleOrder || rule.RuleType == RuleType.Mandatory && rule.IntervalType != IntervalTypeEnum.Invoice);
        }

        /// <summary>
        /// Runs a complete rule check for the values currently in the expense form and returns the
        /// result to show. It returns null when the check was cancelled by a newer call. It returns
        /// a Success result when no rule applies or when the value cannot be parsed. The
        /// CancellationToken attached to the result lets callers tell whether the result is stale.
        /// </summary>
        public static async Task<RulesResult> CheckRules(
            this IViewModel model,
            Category category,
            decimal? units,
            string invoiceValueInCurrency,
            string invoiceCurrency,
            bool isBillable,
            bool toReimburse,
            Country merchantCountry,
            bool withCoworker,
            bool withContact,
            DateTime? invoiceSelectedDateFrom,
            decimal? reimbursementRate,
            DateTime? invoiceSelectedDateTo = default(DateTime?),
            InvoiceUseType? invoiceUseType = default(InvoiceUseType?),
            FavoriteTypeEnum? departureFavoriteType = default(FavoriteTypeEnum?),
            FavoriteTypeEnum? arrivalFavoriteType = default(FavoriteTypeEnum?),
            decimal? distanceInKm = default(decimal?),
            Dictionary<Guid, string> customFields = null,
            Guid? projectId = null,
            bool shouldSetValueOnFlatRateRule = false,
            string invoiceValue = null,
            Guid? invoiceId = null,
            List<Guest> guests = null,
            bool isForValidation = false,
            DateTime? invoiceCreationDate = null)
        {
            //reset affected rules component.
            lock (lockObjectForInvoicesAffectedRules)
            {
                // Starts every check with an empty affected-rules list, so that rules gathered by
                // GetHightestAffectedRule during this call are not mixed with those of an earlier
                // call.
                model.CurrentInvoiceAffectedRules = new List<ExtendedRule>();
            }
            CancellationTokenSource cancellationTokenSource = null;
            lock (_rulesCancellationTokensLock)
            {
                // Item2 is the shouldSetValueOnFlatRateRule flag stored with each token. Checks
                // started with that flag set are not cancelled here. They are still dropped from
                // the list by Clear below, so later calls cannot cancel them either.
                var rulesCancellationTokens = model.RulesCancellationTokens.Where(rct => !rct.Item2);

                foreach (var rct in rulesCancellationTokens)
                {
                    rct.Item1.Cancel();
                }

                // After this, the list holds at most the token of the current call.
                model.RulesCancellationTokens.Clear();

                // Validation checks get no token source. They can never be cancelled by a later
                // check, and their result carries a null CancellationToken.
                if (!isForValidation)
                {
                    cancellationTokenSource = new CancellationTokenSource();
                    model.RulesCancellationTokens.Add(new Tuple<CancellationTokenSource, bool>(cancellationTokenSource, shouldSetValueOnFlatRateRule));
                }
            }
            try
            {
                // These values are only sent as telemetry. Dates use a fixed MM/dd/yyyy HH:mm:ss
                // pattern with quoted separators, so the device culture cannot change the text.
                var invoiceParams = new Dictionary<string, string>
                {
                    ["invoiceId"] = $"{invoiceId}",
                    ["CategoryId"] = category?.Id.ToString(),
                    ["units"] = $"{units}",
                    ["invoiceValueInCurrency"] = invoiceValueInCurrency,
                    ["invoiceCurrency"] = invoiceCurrency,
                    ["isBillable"] = isBillable.ToString(),
                    ["toReimburse"] = toReimburse.ToString(),
                    ["merchantCountry"] = merchantCountry?.Code,
                    ["withCoworker"] = withCoworker.ToString(),
                    ["withContact"] = withContact.ToString(),
                    ["dateInvoice"] = invoiceSelectedDateFrom?.ToString("MM'/'dd'/'yyyy HH':'mm':'ss"),
                    ["reimbursementRate"] = $"{reimbursementRate}",
                    ["invoiceSelectedDateTo (Mileage)"] = invoiceSelectedDateTo?.ToString("MM'/'dd'/'yyyy HH':'mm':'ss"),
                    ["invoiceUseType"] = $"{invoiceUseType}",
                    ["departureFavoriteType (Mileage)"] = $"{departureFavoriteType}",
                    ["arrivalFavoriteType (Mileage)"] = $"{arrivalFavoriteType}",
                    ["distanceInKm (Mileage)"] = $"{distanceInKm}",
                    ["customFields"] = $"{ViewModel.TryJoinString(", ", customFields?.Select(c => $"{c.Key}:{c.Value}"))}",
                    ["projectId"] = $"{projectId}",
                    ["shouldSetValueOnFlatRateRule"] = shouldSetValueOnFlatRateRule.ToString(),
                    ["invoiceValue"] = invoiceValue?.ToString(),
                    ["guests"] = $"{ViewModel.TryJoinString(", ", guests?.Select(g => g?.Id?.ToString()))}",
                    ["isForValidation"] = isForValidation.ToString(),
                    ["invoiceCreationDate"] = $"{invoiceCreationDate?.ToString("MM'/'dd'/'yyyy HH':'mm':'ss")}"
                };
                // model was already dereferenced when the affected rules were reset, so a null
                // model fails before reaching this point.
                model?.Device.AppCenterTrackEvent("RulesHelpers.CheckRules.Params", invoiceParams);

                // Stays 0 when invoiceValueInCurrency is null or empty, which lets an empty form
                // still be checked with a zero amount.
                var decimalValueInCurrency = 0M;
                // The check is skipped with a Success result only when the value in company
                // currency is non-empty, does not parse, and shouldSetValueOnFlatRateRule is
                // false. For example, "12,3x" skips the check, "" continues with 0, and "12,3x"
                // with the flag set continues with 0.
                if (!((invoiceValueInCurrency.IsNullOrEmpty() || model.TryParseDecimal(invoiceValueInCurrency, out decimalValueInCurrency)) || shouldSetValueOnFlatRateRule))
                {
                    var skippedRulesResult = new RulesResult(RulesResultState.Success, "exception.invoice.sucessRule.message");
                    skippedRulesResult.CancellationToken = cancellationTokenSource?.Token;
                    return skippedRulesResult;
                }

                RulesResult rulesResult;
                Dictionary<PayIdType, string> userPayIds;
                List<Tag> groupsExceptUserGroupsBasedOnSimpleTags;
                List<ExtendedRule> rules;
                List<ExtendedRule> rulesContainIntervalType;
                var decimalInvoiceValue = 0M;

                // The amount in invoice currency falls back to the company-currency amount when it
                // is blank or does not parse. Both amounts travel together as (invoice value,
                // company-currency value) from here on.
                if (string.IsNullOrWhiteSpace(invoiceValue) || !model.TryParseDecimal(invoiceValue, out decimalInvoiceValue))
                {
                    decimalInvoiceValue = decimalValueInCurrency;
                }

                userPayIds = model.GetUserPayIdsDict();

                // These groups are passed on to the tag matching in TagsHelpers, which decides
                // whether a rule's tags concern this user.
                groupsExceptUserGroupsBasedOnSimpleTags = model.GetGroupsExceptUserGroupsBasedOnSimpleTags(model.User.Id, model.GetObjectTags(model.User.Id));

                rules = model.GetExtendedRules();

                // The local check only receives rules with no interval or with the Invoice
                // interval. Rules that cumulate over time are left to the server through
                // DoCheckRulesPerPeriod.
                rulesContainIntervalType = rules?.Where(r => IsNotIntervalTypeRule(r.IntervalType)).ToList();

                // With no merchant country the code becomes empty. Any rule with an included or
                // excluded country list then fails to match in IsMatchedWithoutBudget.
                var merchantCountryCode = merchantCountry != null ? merchantCountry.Code : string.Empty;

                // A single-day expense has no end date, so the range collapses to one day and the
                // date checks compare the same date on both sides.
                if (invoiceSelectedDateTo == null)
                {
                    invoiceSelectedDateTo = invoiceSelectedDateFrom;
                }

                // Synchronous local check. Its result is the fallback when the period check
                // returns nothing.
                rulesResult = DoCheckRules(category, units, new Tuple<decimal?, decimal?>(decimalInvoiceValue, decimalValueInCurrency), isBillable, toReimburse, merchantCountryCode, withCoworker, withContact,
                    invoiceSelectedDateFrom, reimbursementRate, model.Localization, model.User.Currency, invoiceCurrency, userPayIds, groupsExceptUserGroupsBasedOnSimpleTags, rulesContainIntervalType,
                    invoiceUseType, invoiceCreationDate, model.CompanySettings, model.Absences, model, invoiceSelectedDateTo, departureFavoriteType, arrivalFavoriteType, distanceInKm, customFields, projectId, guests);

                // A newer CheckRules call may have cancelled this token while the local check ran.
                // The exception is caught below and turned into a null result.
                cancellationTokenSource?.Token.ThrowIfCancellationRequested();

                // if checkRulesPerPeriod use broken rules to check if there is an exception
                if (ShouldCheckRulesPerPeriod(rules, category, rules?.FirstOrDefault(r => r.Id == rulesResult?.Id), model?.CompanySettings))
                {
                    // The rule that won locally is looked up by Id in the full rule list and
                    // passed as highestRule to ShouldCheckRulesPerPeriod. A null local result
                    // therefore means that any matching period rule triggers the server call.
                    // CancellationToken.None is used for validation checks, which have no token.
                    var resultPeriodRule = await DoCheckRulesPerPeriod(model, category, projectId, units, decimalInvoiceValue,
                        invoiceCurrency, decimalValueInCurrency, isBillable, toReimburse, merchantCountryCode, reimbursementRate, model.Localization, invoiceSelectedDateTo, customFields,
                        invoiceId, guests, cancellationTokenSource?.Token ?? CancellationToken.None);
                    // A server result replaces the local one. A null server result, meaning no
                    // broken interval rule and no NoDataToDisplay code, falls through to the local
                    // result.
                    if (resultPeriodRule != null)
                    {
                        ReportCheckRuleEvent(resultPeriodRule);
                        resultPeriodRule.CancellationToken = cancellationTokenSource?.Token;
                        return resultPeriodRule;
                    }
                }

                // Local result only. The telemetry event and the token are attached the same way
                // as for the period result.
                if (rulesResult != null)
                {
                    ReportCheckRuleEvent(rulesResult);
                    rulesResult.CancellationToken = cancellationTokenSource?.Token;
                    return rulesResult;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation means a newer check superseded this one. Callers receive null and
                // have to treat it as "ignore this run".
                return null;
            }
            catch (ObjectDisposedException)
            {
                // A token source disposed during the check is handled the same way as a
                // cancellation.
                return null;
            }

            // Reached when neither the local check nor the period check found a broken rule.
            var successRulesResult = new RulesResult(RulesResultState.Success, "exception.invoice.sucessRule.message");
            successRulesResult.CancellationToken = cancellationTokenSource?.Token;
            return successRulesResult;
        }

        /// <summary>
        /// Sends the chosen rule's state, Id and budget as a telemetry event. It uses
        /// ViewModel.Current rather than the model that ran the check, and does nothing when there
        /// is no current model.
        /// </summary>
        private static void ReportCheckRuleEvent(this RulesResult rulesResult)
        {
            var model = ViewModel.Current;

            if (model == null)
            {return;}

            var appCenter = model.Device;
            appCenter.AppCenterTrackEvent("RulesHelpers.CheckRules", new Dictionary<string, string> { { "RulesResultState", rulesResult.State.ToString() }, { "RuleId", rulesResult.Id.ToString() }, { "RuleBudget", rulesResult.Budget?.ToString() } });
        }

        /// <summary>
        /// Builds a temporary invoice from the form values and asks the web service which interval
        /// rules it breaks, taking into account the user's other expenses in the same periods. It
        /// returns a result for the highest broken rule, a warning when offline or when the service
        /// reports no data, and null otherwise.
        /// </summary>
        private static async Task<RulesResult> DoCheckRulesPerPeriod(IViewModel model, Category category, Guid? projectId, decimal? units, decimal invoiceValue, string invoiceCurrency,
            decimal invoiceValueInCurrency, bool isBillable, bool toReimburse, string merchantCountryCode, decimal? reimbursementRate, LocalizationManager localizationManager, DateTime? invoiceDate, Dictionary<Guid, string> customFields, Guid? invoiceId, List<Guest> guests, CancellationToken cancellationToken)
        {
            BrokenRulesWithIntervalResponse bodyResult = null;
            // A missing Device counts as online. Only a device that reports no network connection
            // triggers the offline warning.
            bool isOffline = (model.Device != null && !model.Device.GetIsNetworkConnectionAvailable(model.Device.ApplicationContext));

            if (isOffline)
            {
                // Offline and NoDataToDisplay produce the same Failure result with a warning
                // title, because the period totals could not be checked.
                return new RulesResult(RulesResultState.Failure, "GenExport.Rule.RuleType.Warning", "exception.invoice.rulePerPeriod.offlineWarning");
            }

            var invoiceUnits = units;

            // For lodging with guests, the units sent to the server are per person. For example, 6
            // nights with 2 guests gives 6 / 3 = 2. GetUnits turns a null or non-positive result
            // into 1.
            if (!guests.IsNullOrEmpty() && category.IsLodging())
            {
                invoiceUnits = GetUnits(category, units / (guests.Count + 1));
            }

            // A fresh invoice object is filled with every value the server needs. It reuses the
            // caller's invoice Id when one is given and keeps the generated Id otherwise.
            var invoice = model.GetNewInvoice(false, category.IsMileage());

            invoice.Id = invoiceId.HasValue ? invoiceId.Value : invoice.Id;
            invoice.Category_Id = category.Id;
            invoice.Project_Id = projectId;
            invoice.Units = invoiceUnits;
            invoice.Value = invoiceValue;
            invoice.ValueInCurrency = invoiceValueInCurrency;
            invoice.IsBillable = isBillable;
            invoice.ToReimburse = toReimburse;
            invoice.MerchantCountry = merchantCountryCode;
            invoice.ReimbursementRate = reimbursementRate;
            invoice.Currency = invoiceCurrency;
            invoice.SetDateInvoice(invoiceDate);
            invoice.SetCustomFields(customFields);
            invoice.SetCoworkers(guests);

            // The call receives the token, so cancelling this check also cancels the request.
            bodyResult = await model.Service.GetBrokenRulesByInterval(model.User.UserToken, model.User.Id, invoice, cancellationToken: cancellationToken);
            // Checked again after the await, because a newer CheckRules call may have cancelled
            // this one while the request was in flight.
            cancellationToken.ThrowIfCancellationRequested();

            if (bodyResult != null && bodyResult.IsSuccess && !bodyResult.BrokenRules.IsNullOrEmpty())
            {
                // The broken rules are ranked like local rules. The same list is also passed as
                // interval data, so a ReimbursableByCeiling winner takes its budget from the
                // reimbursed values of its broken intervals. The undivided units and the guests
                // are passed so that the person count can be applied there.
                return GetHightestAffectedRule(bodyResult.BrokenRules.Cast<ExtendedRule>().ToList(), units, new Tuple<decimal?, decimal?>(invoiceValue, invoiceValueInCurrency), model.User.Currency,
                                localizationManager, category, bodyResult.BrokenRules, invoiceDate, "", model, model?.CompanySettings, guests);
            }

            if (bodyResult?.ResultCode == ResultCodeEnum.NoDataToDisplay)
            {
                return new RulesResult(RulesResultState.Failure, "GenExport.Rule.RuleType.Warning", "exception.invoice.rulePerPeriod.offlineWarning");
            }

            // Null tells CheckRules to keep the local result.
            return null;
        }

        /// <summary>
        /// True for per-invoice rules: no interval at all, or the Invoice interval.
        /// </summary>
        private static bool IsNotIntervalTypeRule(IntervalTypeEnum? intervalType)
        {
            return intervalType == null || intervalType == IntervalTypeEnum.Invoice;
        }

        /// <summary>
        /// Tells whether a rule cumulates over a period. Warning and Mandatory rules qualify with
        /// any real interval. Ceiling rules qualify only when they are amount-based; a null unit
        /// counts as amount, so a distance ceiling never qualifies.
        /// </summary>
        public static bool IsEligibleRuleByInterval(Rule rule)
        {
            return rule != null
                && rule.IntervalType != null
                && rule.IntervalType != IntervalTypeEnum.Invoice
                && (rule.RuleType == RuleType.Warning || rule.RuleType == RuleType.Mandatory || (rule.RuleType == RuleType.ReimbursableByCeiling && IsAnAmountRule(rule.Unit)));
        }

        /// <summary>
        /// Returns how much of one invoice counts toward a rule over the interval [startInterval,
        /// endInterval]. A multi-day invoice can be split across several intervals.
        /// isCurrentInvoice selects the full form value, and isAffectedRulesContext prefers the
        /// computed value to reimburse. Types other than ceiling-to-reimburse, Mandatory and
        /// Warning contribute 0 unless the rule cumulates by invoice value.
        /// </summary>
        public static decimal GetInvoiceValueByRule(InvoiceWithCategory invoice, Rule rule, DateTime startInterval, DateTime endInterval, bool isCurrentInvoice, string ruleCurrency, Dictionary<string, string> companySettings, bool isAffectedRulesContext = false)
        {
            MileageExpenses mileage = invoice.Category.IsMileage() ? invoice.GetMileageExpenses() : null;

            // Company-wide rules use the company-currency amount (bike mobility amount first for
            // mileage). Other rules use the invoice-currency amount, but only when it matches the
            // rule currency; otherwise the contribution is 0. A null company-currency amount makes
            // the method return 0.
            decimal? inputValue = rule.ForAllCompany ? mileage?.BikeMobilityValueInCurrency ?? invoice.ValueInCurrency : invoice.Currency.Equals(ruleCurrency, StringComparison.OrdinalIgnoreCase) ? mileage?.BikeMobilityValue ?? invoice.Value : 0;
            if (inputValue != null)
            {
                // Counts the owner plus each guest, and 1 when there is no guest list. For
                // example, 300 over 3 units with 2 guests gives 300 / (3 × 3) = 33.33 per unit and
                // person.
                var numberOfGuestAddOwner = invoice.GetGuests()?.Count + 1 ?? 1;
                var units = invoice.GetUnits();
                // Zero or negative units count as 1, which keeps the division and the date span
                // valid.
                units = units > 0 ? units : 1;
                var value = inputValue.Value / (units * numberOfGuestAddOwner);


                // The rate is a percentage. For example, a rate of 80 turns 33.33 into 26.67.
                if (invoice.ToReimburse != null && invoice.ToReimburse.Value && (invoice.ReimbursementRate ?? 0) > 0)
                {
                    value *= invoice.ReimbursementRate.Value / 100;
                }

                // Without an invoice date there is nothing to place in intervals, so the per-unit,
                // per-person value is returned as is.
                if (invoice.DateInvoice == null)
                {
                    return value;
                }

                // The last day covered by the invoice. For example, an invoice dated the 10th with
                // 3 units ends on the 12th.
                var toDate = invoice.GetDateInvoice().Value.AddDays((double)units - 1);

                // When the rule cumulates by invoice value, the whole raw amount counts, with no
                // division, no rate and no interval split. Otherwise only ceilings to reimburse,
                // Mandatory and Warning rules go on to the interval logic below.
                if (SettingsHelpers.GetRuleCumulationType(rule, companySettings) == RuleCumulationTypeEnum.InvoiceValue)
                {
                    return inputValue.Value;
                }
                else if ((rule.RuleType == RuleType.ReimbursableByCeiling && invoice.GetIsToReimburse())
                            || rule.RuleType == RuleType.Mandatory
                            || rule.RuleType == RuleType.Warning)
                {
                    // Single-unit invoices, categories without units, and multi-unit invoices
                    // lying entirely inside the interval take this branch. Every other case is
                    // split in the else branch.
                    if (units == 1 || !invoice.Category.HasUnits()
                        || (units > 1
                        && invoice.GetDateInvoice() >= startInterval && invoice.GetDateInvoice() <= endInterval
                        && toDate >= startInterval && toDate <= endInterval))
                    {
                        // The start date is still checked, so a one-unit invoice dated outside the
                        // interval falls through to 0.
                        if (invoice.GetDateInvoice() >= startInterval && invoice.GetDateInvoice() <= endInterval)
                        {//Full in interval
                            // The invoice being edited counts at its full per-person value across
                            // all units.
                            if (isCurrentInvoice)
                            {
                                return value * units;
                            }
                            else if (isAffectedRulesContext && invoice.ValueToReimburseComputed != null)
                            {
                                // Saved invoices in an affected-rules context use the computed
                                // value to reimburse, divided by the number of people.
                                return invoice.ValueToReimburseComputed.Value / numberOfGuestAddOwner;
                            }

                            // Otherwise the stored value to reimburse is used, or value × units
                            // when there is none, in both cases divided by the number of people.
                            return (invoice.ValueToReimburse ?? value * units) / numberOfGuestAddOwner;
                        }
                    }
                    else
                    {
                        //Not full in interval
                        //Get broken interval of invoice.Details
                        if (!string.IsNullOrEmpty(invoice.CategoryExtraDataStr) && invoice.GetCategoryExtraData<RuleIntervals>() != null &&
                            invoice.GetCategoryExtraData<RuleIntervals>().BrokenRuleIntervals != null && !isCurrentInvoice && rule.RuleType == RuleType.ReimbursableByCeiling)
                        {
                            // Reached only for saved ceiling invoices whose category extra data
                            // lists broken intervals. The amount reimbursed in the interval with
                            // exactly these start and end times is used, and 0 when no stored
                            // interval matches.
                            var ruleIntervals = invoice.GetCategoryExtraData<RuleIntervals>();
                            var ruleIntervalBroken = ruleIntervals?.BrokenRuleIntervals?.FirstOrDefault(i => i.StartPeriod == startInterval && i.EndPeriod == endInterval);

                            return ruleIntervalBroken != null && ruleIntervalBroken.ReimbursedValueInInterval != null ? ruleIntervalBroken.ReimbursedValueInInterval.Value : 0;
                        }

                        // For a Day rule, an interval inside the invoice's day span counts one
                        // unit's value. For other intervals, an invoice starting inside the
                        // interval counts the days up to the interval end, capped at its units.
                        // For example, an invoice starting on the 29th with 5 units and a month
                        // ending on the 31st at 23:59:59 gives 2 whole days + 1 = 3 units.
                        if (rule.IntervalType == IntervalTypeEnum.Day)
                        {
                            if (endInterval.Date <= toDate.Date && startInterval.Date >= invoice.GetDateInvoice().Value.Date)
                                return value;

                        }
                        else if (invoice.GetDateInvoice() >= startInterval && invoice.GetDateInvoice() <= endInterval)
                        {
                            //Par periode
                            if (units >= (endInterval - invoice.GetDateInvoice().Value).Days + 1)
                                return value * ((endInterval - invoice.GetDateInvoice().Value).Days + 1);
                            else
                                return value * units;
                        }
                        else if (toDate >= startInterval && toDate <= endInterval)
                        {
                            // An invoice ending inside the interval counts the days from the
                            // interval start to its last day, capped at its units. For example, 29
                            // Jan to 2 Feb against February gives 1 + 1 = 2 units. An interval
                            // lying strictly inside the invoice counts its own length, for example
                            // a week gives 6 + 1 = 7 units.
                            return value * (units < ((toDate - startInterval).Days + 1) ? units : (toDate - startInterval).Days + 1);
                        }
                        else if (startInterval > invoice.GetDateInvoice() && endInterval < toDate)
                            return value * ((endInterval - startInterval).Days + 1);
                    }
                }
            }

            // Also reached when the input amount is null, or when the rule type is not one of
            // those handled above.
            return 0;
        }

        /// <summary>
        /// The local check used by CheckRules: it keeps the rules that match the invoice and ranks
        /// them. No interval data is passed, so ceiling budgets come from the rule itself and not
        /// from broken intervals. localizationManager is required, because its Language is read
        /// before anything else.
        /// </summary>
        public static RulesResult DoCheckRules(Category category, decimal? units, Tuple<decimal?, decimal?> budget, bool isBillable, bool toReimburse, string merchantCountryCode, bool withCoworker, bool withContact,
            DateTime? invoiceSelectedDateFrom, decimal? reimbursementRate, LocalizationManager localizationManager, string userCompanyCurrency, string invoiceCurrency, Dictionary<PayIdType, string> userPayIdsDict,
            List<Tag> groupsExceptUserGroupsBasedOnSimpleTag, List<ExtendedRule> extendedRules, InvoiceUseType? invoiceUseType, DateTime? invoiceCreationDate, Dictionary<string, string> companySettings, List<Absence> absenceList, IViewModel model = null,
            DateTime? invoiceSelectedDateTo = default(DateTime?), FavoriteTypeEnum? departureFavoriteType = default(FavoriteTypeEnum?), FavoriteTypeEnum? arrivalFavoriteType = default(FavoriteTypeEnum?), decimal? distanceInKm = default(decimal?),
            Dictionary<Guid, string> customFields = null, Guid? projectId = null, List<Guest> guests = null)
        {
            var affectedRules = GetAffectedRules(userPayIdsDict, groupsExceptUserGroupsBasedOnSimpleTag, extendedRules, units, budget, invoiceSelectedDateFrom, invoiceSelectedDateTo, category, isBillable, toReimburse, merchantCountryCode, withCoworker, withContact, reimbursementRate, userCompanyCurrency, invoiceCurrency, invoiceCreationDate, companySettings, localizationManager.Language, absenceList, invoiceUseType, departureFavoriteType: departureFavoriteType, arrivalFavoriteType: arrivalFavoriteType, distanceInKm: distanceInKm, customFields: customFields, projectId: projectId);
            return GetHightestAffectedRule(affectedRules, units, budget, userCompanyCurrency, localizationManager, category, null, invoiceSelectedDateTo, invoiceCurrency, model, model?.CompanySettings, guests);
        }

        /// <summary>
        /// Delegates to the view model to apply the rule result and compute the amount to
        /// reimburse, and returns 0 when that amount is null. The currency symbol comes from the
        /// selected currency when there is one, otherwise from the invoice.
        /// </summary>
        public static async Task<decimal> GetComputedValueToReimburse(Invoice invoice, decimal? units, RulesResult rulesResult, decimal? invoiceValueToReimburse, bool exceptionAsked, Currency selectedCurrency, Category selectedCategory, string invoiceValue, string invoiceValueInCompanyCurrency, DateTime? invoiceDate, decimal? rateSelected, bool isToReimburse, bool isNewItem, List<Guest> guests, IViewModel model)
        {
            var valueToReimburse = await model.ApplyRulesAndGetInvoiceValueToReimburse(invoice, isToReimburse, rulesResult, invoiceValueInCompanyCurrency, rateSelected, selectedCategory, selectedCurrency != null ? selectedCurrency.Symbol : invoice.Currency, null, invoiceValueToReimburse, units, exceptionAsked: exceptionAsked, isNewItem: isNewItem, invoiceCoworkers: guests, invoiceValue: invoiceValue, selectedDateTime: invoiceDate);

            return valueToReimburse ?? 0;
        }

        /// <summary>
        /// Returns the localization key appended to ceiling and flat-rate results. A negative
        /// value, meaning a credit, always gets the credit key. Every rule type other than flat
        /// rate gets the ceiling key.
        /// </summary>
        public static string GetMessageForReimbursableByCeilingOrFlatRateRules(RuleType ruleType, decimal valueInCurrency)
        {
            if (valueInCurrency < 0)
            {
                return "exception.invoice.rule.descriptionForCredit";
            }

            switch (ruleType)
            {
                case RuleType.ReimbursableByFlatRate:
                    return "exception.invoice.ruleFlatRate.description";
                case RuleType.ReimbursableByCeiling:
                default:
                    return "exception.invoice.ruleCeiling.description";
            }
        }

        /// <summary>
        /// Builds the default localized description of a rule from its type, interval, budget and
        /// unit. Rules with an explicit description use it elsewhere, through GetRuleDescription. A
        /// null rule gives an empty string.
        /// </summary>
        public static string GetRulesDescription(string language, string currency, Dictionary<string, decimal?> currenciesWithBudget, Rule rule, string companyName = null, bool forCredit = false, DistanceUnitEnum? userMileageDistanceUnit = null)
        {
            var message = string.Empty;

            if (rule == null)
                return message;

            // Virtual-card rules always show the EUR budget. A missing EUR entry leaves the budget
            // null, and the InvariantCulture format then prints it as an empty string. The warning
            // key takes the rule name first, the mandatory key takes it last.
            if (rule.RuleElementType == RuleElementType.VirtualCards)
            {
                switch (rule.RuleType)
                {
                    case RuleType.Mandatory:
                        message = "complianceIssueCard.rule.mandatory";
                        break;
                    case RuleType.Warning:
                    default:
                        message = "complianceIssueCard.rule.warning";
                        break;
                }

                currenciesWithBudget.TryGetValue("EUR", out decimal? eurDecimalBudget);

                if (message.Equals("complianceIssueCard.rule.warning", StringComparison.OrdinalIgnoreCase))
                    return GetLocalizedString(language, message, rule.Name, string.Format(CultureInfo.InvariantCulture, "{0:0.00}", eurDecimalBudget), "EUR");
                else
                    return GetLocalizedString(language, message, string.Format(CultureInfo.InvariantCulture, "{0:0.00}", eurDecimalBudget), "EUR", rule.Name);
            }
            else
            {
                // Interval descriptions apply only to invoice rules of type Warning,
                // ReimbursableByCeiling or Mandatory whose interval value is defined in
                // IntervalTypeEnum.
                var isEligibleRuleByInterval = rule.RuleElementType == RuleElementType.Invoice && (rule.RuleType == RuleType.Warning || rule.RuleType == RuleType.ReimbursableByCeiling || rule.RuleType == RuleType.Mandatory)
                    && (rule.IntervalType.HasValue && Enum.IsDefined(typeof(IntervalTypeEnum), rule.IntervalType.Value));

                if (isEligibleRuleByInterval && rule.IntervalType != IntervalTypeEnum.Invoice)
                {
                    return GetDescriptionForRuleByInterval(language, currency, currenciesWithBudget, rule);
                }

                // Rules with a real interval returned above, so this case is only reached by rules
                // whose interval is Invoice. Those get the period description when both period
                // dates are set.
                bool isEligibleRuleByPeriodType = isEligibleRuleByInterval
                && rule.IntervalType != IntervalTypeEnum.CustomPeriod
                && rule.StartPeriodDate != null && rule.EndPeriodDate != null;

                if (isEligibleRuleByPeriodType)
                {
                    return GetDescriptionForRuleByInterval(language, currency, currenciesWithBudget, rule);
                }

                // Key precedence: credit first, then flat rate, then distance rules (a non-amount
                // unit), then plain amount budgets.
                if (forCredit)
                    message = "complianceIssueCredit.rule.budget";
                else if (rule.RuleType == RuleType.ReimbursableByFlatRate)
                    message = "complianceIssue.ruleFlatRate.budget";
                else if (!IsAnAmountRule(rule.Unit))
                    message = "complianceIssue.ruleExceptFlatRate.MileageBudget";
                else
                    message = "complianceIssue.ruleExceptFlatRate.budget";

                // Resolves the label (currency or distance unit) and the budget value used in the
                // text. The distance budget is converted to the user's unit when that unit is
                // known.
                getCurrencyWithBudget(currency, currenciesWithBudget, rule.ForAllCompany, rule.Unit, out string currencyOrUnitForDescription, out decimal? budget, userMileageDistanceUnit);

                return GetLocalizedString(language, message, string.Format(CultureInfo.InvariantCulture, "{0:0.00}", budget), currencyOrUnitForDescription, rule.Name);
            }
        }

        /// <summary>
        /// A null unit counts as an amount rule. Only an explicit non-Amount unit, such as a
        /// distance, returns false.
        /// </summary>
        public static bool IsAnAmountRule(this RuleUnitEnum? unit)
        {
            return unit == null || unit.Equals(RuleUnitEnum.Amount);
        }

        /// <summary>
        /// A rule is skipped for a credit (a negative value) only when ApplyOnCredits is explicitly
        /// false; null counts as applying. Mandatory rules are also skipped once the mission is
        /// closed. The &amp;&amp; conditions bind tighter than ||.
        /// </summary>
        public static bool ShouldNotApplyRule(ExtendedRule rule, decimal? value, bool? missionClosed)
        {
            return rule.ApplyOnCredits == false && value != null && value < 0
                || missionClosed == true && rule.RuleType == RuleType.Mandatory;
        }

        /// <summary>
        /// Chooses the label shown with a rule's budget and reads the budget under that label,
        /// after upper-casing it. When that key is missing or its value is null, the first value
        /// the dictionary enumerates is used instead. Distance budgets are then converted to the
        /// user's unit, so they match the label.
        /// </summary>
        public static void getCurrencyWithBudget(string currency, Dictionary<string, decimal?> currenciesOrUnitWithBudget, bool forAllCompany, RuleUnitEnum? ruleUnit, out string currencyOrUnitForDescription, out decimal? budget, DistanceUnitEnum? userMileageDistanceUnit = null)
        {
            currencyOrUnitForDescription = GetCurrencyOrUnitForDescription(currency, currenciesOrUnitWithBudget, forAllCompany, ruleUnit, userMileageDistanceUnit);

            if (!currenciesOrUnitWithBudget.TryGetValue(currencyOrUnitForDescription.ToUpperInvariant(), out budget) || budget == null)
            {
                budget = currenciesOrUnitWithBudget.Values.FirstOrDefault();
            }

            //No need to convert budget if amount rule and user and rule distance unit are same
            if (!IsAnAmountRule(ruleUnit) && userMileageDistanceUnit != null && budget != null)
            {
                budget = ConvertRuleDistanceToUserDistanceUnit(ruleUnit.Value, userMileageDistanceUnit.Value, budget.Value);
            }
        }

        /// <summary>
        /// Amount rules show the given currency when company-wide, otherwise the first key of the
        /// budget dictionary. Distance rules with a known user unit show the user's unit. A km rule
        /// shown to a miles user is labelled "Mi", matching the converted budget. Without a user
        /// unit the rule's own unit name is shown.
        /// </summary>
        public static string GetCurrencyOrUnitForDescription(string currency, Dictionary<string, decimal?> currenciesOrUnitWithBudget, bool forAllCompany, RuleUnitEnum? ruleUnit, DistanceUnitEnum? userMileageDistanceUnit = null)
        {
            string currencyOrUnitForDescription = string.Empty;
            if (IsAnAmountRule(ruleUnit))
            {
                if (forAllCompany)
                {
                    currencyOrUnitForDescription = currency;
                }
                else
                {
                    currencyOrUnitForDescription = currenciesOrUnitWithBudget.Keys.FirstOrDefault();
                }
            }
            else if(userMileageDistanceUnit!=null && ruleUnit != null)
            {
                //It case none is Km and user is Km or is Mi and user is Mi
                if(ruleUnit.Value == RuleUnitEnum.Km && userMileageDistanceUnit.Value == DistanceUnitEnum.Km || ruleUnit.Value == RuleUnitEnum.Mi && userMileageDistanceUnit.Value == DistanceUnitEnum.Mi)
                {
                    currencyOrUnitForDescription = ruleUnit.ToString();
                }
                //rule mile and user km : get rule km
                else if(ruleUnit.Value == RuleUnitEnum.Km && userMileageDistanceUnit.Value == DistanceUnitEnum.Mi)
                {
                    currencyOrUnitForDescription = RuleUnitEnum.Mi.ToString();
                }
                //rule km and user mile : get rule mi
                else if(ruleUnit.Value == RuleUnitEnum.Mi && userMileageDistanceUnit.Value == DistanceUnitEnum.Km)
                {
                    currencyOrUnitForDescription = RuleUnitEnum.Km.ToString();
                }
            }
            else
            {
                currencyOrUnitForDescription = ruleUnit.ToString();
            }
            // Stays empty when the rule and user units form a pairing that none of the branches
            // above handles.
            return currencyOrUnitForDescription;
        }

        /// <summary>
        /// Returns every rule broken by the given invoice values, ordered by RuleOrder from highest
        /// to lowest. Subscription invoices match no rule unless applyToSubscriptions is set. The
        /// final ranking is left to SortRules.
        /// </summary>
        public static List<ExtendedRule> GetAffectedRules(Dictionary<PayIdType, string> userPayIds, List<Tag> groupsExceptUserGroupsBasedOnSimpleTag, List<ExtendedRule> rules, decimal? units, Tuple<decimal?, decimal?> budget, DateTime? dateFrom, DateTime? dateTo, Category category, bool? isBillable, bool? toReimburse, string merchantCountryCode, bool? withCoworker,
            bool? withContact, decimal? reimbursementRate, string currency, string invoiceCurrency, DateTime? invoiceCreationDate, Dictionary<string, string> companySettings, string language, List<Absence> absenceList = null, InvoiceUseType? invoiceUseType = null,
            bool applyToSubscriptions = false, FavoriteTypeEnum? departureFavoriteType = null, FavoriteTypeEnum? arrivalFavoriteType = null, decimal? distanceInKm = null, Dictionary<Guid, string> customFields = null, Guid? projectId = null, bool? isInvoicesNumberLimitBroken = null,
            bool? isMissionClosed = null, int? mileageOccurence = null, DateTime? invoiceDate = null, Dictionary<Guid, CustomFieldValue> customFieldValues = null)
        {
            if (invoiceUseType.HasValue && !applyToSubscriptions && invoiceUseType.Value == InvoiceUseType.Subscription)
                return new List<ExtendedRule>();

            // Both calls normalize units through the same ref variable. GetUnits leaves an already
            // normalized value unchanged, so the second call divides by the same number. For
            // example, 120 with 3 units at a 50% rate gives 60 / 3 = 20.
            var unitBudget = GetUnitBudget(ref units, budget.Item1, category, toReimburse, reimbursementRate);
            var budgets = GetUnitBudget(ref units, budget.Item2, category, toReimburse, reimbursementRate);
            // The per-unit values (invoice currency, company currency) are compared against
            // per-invoice rules. The raw totals in budget are kept for interval rules.
            var unitBudgets = new Tuple<decimal?, decimal?>(unitBudget.Item2, budgets.Item2);

            // The sign test for credits uses the raw invoice-currency amount in budget.Item1,
            // before Math.Abs is applied to the per-unit values.
            return rules
                .Where(r => !ShouldNotApplyRule(r, budget.Item1, isMissionClosed) && IsMatched(userPayIds, groupsExceptUserGroupsBasedOnSimpleTag, r, dateFrom, dateTo, category, isBillable,
                            toReimburse, merchantCountryCode, withCoworker, withContact, unitBudgets, budget, departureFavoriteType, arrivalFavoriteType, distanceInKm, customFields, projectId, currency, invoiceCurrency, invoiceCreationDate, companySettings, absenceList, language, isInvoicesNumberLimitBroken, mileageOccurence, invoiceDate, customFieldValues))
                .OrderByDescending(r => r.RuleOrder).ToList();
        }

        /// <summary>
        /// Returns the first virtual-card rule whose budget in the given currency is at or below
        /// the amount. Mandatory rules come before warnings, and each group keeps the order of the
        /// input list. A rule with a null budget never qualifies, because comparing null with a
        /// decimal is false.
        /// </summary>
        public static ExtendedRule GetAffectedRuleForVirtualPayment(List<ExtendedRule> rules, decimal amount, string currency)
        {
            var mandatoryRules = rules.Where(r => r != null && r.RuleType == RuleType.Mandatory && r.RuleElementType == RuleElementType.VirtualCards && r.GetRuleCurrencyWithBudget(currency).Item2 <= amount).ToList();
            var warningRules = rules.Where(r => r != null && r.RuleType == RuleType.Warning && r.RuleElementType == RuleElementType.VirtualCards && r.GetRuleCurrencyWithBudget(currency).Item2 <= amount).ToList();
            var orderedRules = new List<ExtendedRule>();

            orderedRules.AddRange(mandatoryRules);
            orderedRules.AddRange(warningRules);

            return orderedRules.FirstOrDefault();
        }

        /// <summary>
        /// Item1 is the rate-adjusted total with its sign. Item2 is its absolute value per unit. A
        /// null budget becomes 0, and units is rewritten in place to the normalized count.
        /// </summary>
        private static Tuple<decimal, decimal> GetUnitBudget(ref decimal? units, decimal? budget, Category category, bool? toReimburse, decimal? reimbursementRate)
        {
            budget = budget ?? 0.0M;

            if (toReimburse == true && (reimbursementRate ?? 0) > 0)
                budget *= reimbursementRate.Value / 100;

            units = GetUnits(category, units);
            decimal budgetOrValueToReimburse = Math.Abs(budget.Value) / units.Value;
            return new Tuple<decimal, decimal>(budget.Value, budgetOrValueToReimburse);
        }

        /// <summary>
        /// Mileage always counts as one unit. Null or non-positive units also count as one, so
        /// callers can divide by the result.
        /// </summary>
        public static decimal GetUnits(Category category, decimal? units)
        {
            return units == null || category.IsMileage() || units.Value <= 0 ? 1 : units.Value;
        }

        /// <summary>
        /// Filters a list of saved expenses down to the ones that break a given rule or count
        /// toward it. A null rule or an empty list returns the input unchanged. When the rule's
        /// tags intersect the excluded groups, no expense is affected at all.
        /// </summary>
        public static ICollection<ExtendedInvoice> GetAffectedInvoices(ExtendedRule rule, ICollection<ExtendedInvoice> invoices, Tuple<string, decimal?> ruleCurrenciesWithBudget, List<Tag> groupsExceptUserGroupsBasedOnSimpleTag,
                Dictionary<string, string> companySettings, List<Absence> absenceList, string language)
        {
            if (rule == null || invoices.IsNullOrEmpty())
                return invoices;

            var affectedInvoices = new List<ExtendedInvoice>();

            if (!groupsExceptUserGroupsBasedOnSimpleTag.IsNullOrEmpty() && rule.Tags.Intersect(groupsExceptUserGroupsBasedOnSimpleTag).Any())
            {
                return affectedInvoices;
            }

            foreach (var invoice in invoices)
            {
                // Subscription expenses never count toward rules here.
                if (invoice.GetUseType() == InvoiceUseType.Subscription)
                {
                    continue;
                }

                var mileage = invoice.GetMileageExpenses();
                // Company-wide rules read the company-currency amount and other rules the
                // invoice-currency amount, each preferring the bike mobility amount for mileage. A
                // missing amount counts as 0.
                var inputValue = (mileage?.BikeMobilityValueInCurrency ?? invoice.ValueInCurrency ?? 0);
                inputValue = rule.ForAllCompany ? inputValue : (mileage?.BikeMobilityValue ?? invoice.Value ?? 0);

                if (invoice.ToReimburse != null && invoice.ToReimburse.Value && (invoice.ReimbursementRate ?? 0) > 0)
                {
                    inputValue *= invoice.ReimbursementRate.Value / 100;
                }

                // FullUnits is normalized with GetUnits, so mileage and unit-less expenses divide
                // by 1.
                var units = GetUnits(invoice.Category, invoice.FullUnits);

                decimal value = Math.Abs(inputValue) / units;

                // For mileage, the trip's start of period is used as the start date, and the
                // invoice date as the end date.
                if (IsMatchedWithoutBudget(rule, mileage?.StartPeriod ?? invoice.GetDateInvoice(), invoice.GetDateInvoice(), invoice.Category, invoice.IsBillable, invoice.ToReimburse, invoice.MerchantCountry,
                        ViewModel.HasContactByType(invoice.GetGuests(), true), ViewModel.HasContactByType(invoice.GetGuests(), false), invoice.GetCustomFields(), invoice.Project_Id, invoice.Currency, ruleCurrenciesWithBudget.Item1, invoice.DateCreation, invoice.DateInvoice))
                {
                    var extraData = invoice.GetCategoryExtraData<MileageExpenses>();

                    var finalBudget = ruleCurrenciesWithBudget?.Item2;

                    // A per-invoice mileage rule's budget is multiplied by the number of trips.
                    // For example, a 10 budget over 4 trips gives 40.
                    if (invoice.Category.IsMileage() && extraData != null && IsNotIntervalTypeRule(rule.IntervalType))
                    {
                        finalBudget = finalBudget * extraData.Occurence;
                    }

                    // An expense is dropped when it fails the absence check. It is also dropped
                    // when it is a per-invoice rule, or a type other than Warning, Ceiling or
                    // Mandatory, and its value stays within the limit. Matching interval rules of
                    // those three types therefore keep every expense, since each one counts toward
                    // the period total.
                    if (!CheckRuleAbsence(rule, companySettings, invoice.GetDateInvoice(), null, absenceList, language)
                        || (IsNotIntervalTypeRule(rule.IntervalType) || (rule.RuleType != RuleType.Warning && rule.RuleType != RuleType.ReimbursableByCeiling && rule.RuleType != RuleType.Mandatory))
                        && !IsLimitValueBroken(rule, value, extraData?.DepartureFavoriteType, extraData?.ArrivalFavoriteType, extraData?.Distance, finalBudget))
                        continue;

                    affectedInvoices.Add(invoice);
                }
            }
            return affectedInvoices;
        }

        /// <summary>
        /// Return the rule that has the highest priority.
        /// All the rules must be already filtered by other rule filters such as dates, units, budgets.
        /// </summary>
        public static RulesResult GetHightestAffectedRule(List<ExtendedRule> rules, decimal? units, Tuple<decimal?, decimal?> budget, string userCompanyCurrency, LocalizationManager localizationManager, Category category, List<ExtendedRuleWithIntervals> extendedRuleWithIntervals = null, DateTime? invoiceDate = null, string invoiceCurrency = "", IViewModel model = null, Dictionary<string, string> companySettings = null, List<Guest> guests = null)
        {
            // The company setting decides both the sort order (warnings last among non-mandatory
            // rules) and whether affected rules accumulate across calls.
            bool hasMultipleRulesAtTheSameTime = SettingsHelpers.HasMultipleRulesAtTheSameTime(companySettings);

            var sortedRules = SortRules(rules, hasMultipleRulesAtTheSameTime);

            // SortRules puts Mandatory rules first, so a broken Mandatory rule always wins here.
            ExtendedRule highPriorityRule = sortedRules?.FirstOrDefault();

            if (model != null)
            {
                // [HAS_MULTIPLE_RULES_AT_SAME_TIME]
                // Each currentInvoiceAffectedRules will be distinct and added to the list in model if the setting is supported by the company.
                // Otherwise, [currentInvoiceAffectedRules] will contain only one item that will be the rule with the highest priority.
                lock (lockObjectForInvoicesAffectedRules)
                {
                    // With multiple rules allowed and a non-mandatory winner, this call's rules
                    // are added to those collected earlier in the same CheckRules run, for example
                    // the local result before the period result. The winner is then picked again
                    // from the combined list. Distinct removes duplicates using ExtendedRule
                    // equality.
                    if (hasMultipleRulesAtTheSameTime && highPriorityRule?.RuleType != null && highPriorityRule.RuleType != RuleType.Mandatory)
                    {
                        if (model.CurrentInvoiceAffectedRules == null)
                        {
                            model.CurrentInvoiceAffectedRules = new List<ExtendedRule>();
                        }

                        model.CurrentInvoiceAffectedRules.AddRange(sortedRules);
                        model.CurrentInvoiceAffectedRules = model.CurrentInvoiceAffectedRules.Distinct().ToList();
                        highPriorityRule = GetHighestPriorityRule(model.CurrentInvoiceAffectedRules, companySettings);
                    }
                    else
                    {
                        // Otherwise the list is replaced and holds only this winner, or stays
                        // empty when no rule was broken.
                        model.CurrentInvoiceAffectedRules = new List<ExtendedRule>();
                        if (highPriorityRule != null)
                        {
                            model.CurrentInvoiceAffectedRules.Add(highPriorityRule);
                        }
                    }
                }
            }

            if (highPriorityRule != null)
            {
                var currenciesWithBudget = highPriorityRule.GetCurrenciesOrUnitWithBudget(userCompanyCurrency);
                var budgetRuleInCurrency = highPriorityRule.GetRuleCurrencyWithBudget(userCompanyCurrency);

                // This amount is only used to choose between the normal and the credit
                // description, by its sign. It uses the company-currency total for company-wide
                // rules and the invoice-currency total otherwise. .Value throws when the chosen
                // amount is null.
                decimal budgetOrValueToReimburse = highPriorityRule.ForAllCompany ? budget.Item2.Value : budget.Item1.Value;
                var currency = highPriorityRule.ForAllCompany ? userCompanyCurrency : budgetRuleInCurrency.Item1;
                var budgetExplanationInCurrency = string.Empty;
                var currencyWithBudget = budgetRuleInCurrency.Item1;

                var budgetRule = 0M;
                // Normalizes the units again, because a ceiling budget is multiplied by them
                // below.
                units = GetUnits(category, units);
                var ruleIntervals = extendedRuleWithIntervals != null ? extendedRuleWithIntervals.FirstOrDefault(r => r.Id == highPriorityRule.Id) : null;

                // A ceiling with broken intervals uses the sum of the amounts reimbursed in those
                // intervals, multiplied by the number of people. For example, 20 + 15 with one
                // guest gives 70, shown in the user's currency. This branch reads model.User, so
                // it needs a model.
                if (DoesRuleHasIntervals(ruleIntervals?.RuleType, ruleIntervals?.RuleIntervals))
                {
                    var numberOfGuestAddOwner = guests.IsNullOrEmpty() ? 1 : guests.Count + 1;
                    budgetRule = GetValueToReimburseFromRuleWithIntervals(ruleIntervals?.RuleIntervals, numberOfGuestAddOwner);
                    currencyWithBudget = model.User.Currency;
                }
                else if (highPriorityRule.RuleType == RuleType.Mandatory || highPriorityRule.RuleType == RuleType.Warning)
                {
                    // Mandatory and Warning budgets are shown per invoice, as stored.
                    budgetRule = budgetRuleInCurrency.Item2.HasValue ? budgetRuleInCurrency.Item2.Value : 0;
                }
                else
                {
                    // Ceiling and flat-rate budgets are per unit and are scaled to the invoice.
                    // For example, 25 per night × 3 nights gives 75.
                    budgetRule = budgetRuleInCurrency.Item2.HasValue ? budgetRuleInCurrency.Item2.Value * units.Value : 0;
                }


                // When both the budget currency and the display currency differ from the user's
                // local currency, the budget is converted and appended in parentheses. Each
                // asynchronous call runs on the thread pool, and this method blocks until it
                // completes.
                if (model != null && !string.Equals(currencyWithBudget, model.User.GetLocalCurrency(), StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(currency, model.User.GetLocalCurrency(), StringComparison.OrdinalIgnoreCase))
                {
                    var currenciesHandler = Task.Run(async () => await model.GetOrInitializeCurrenciesHandler()).GetAwaiter().GetResult();

                    var currencyToConvert = currenciesHandler.GetCurrencyBySymbol(currencyWithBudget);

                    if (currencyToConvert != null)
                    {
                        // The rate of the invoice date is used, or the current UTC date when there
                        // is none.
                        var newAmount = Task.Run(async () => await model.ConvertValueToDisplay(currencyToConvert.Symbol, invoiceDate ?? DateTime.UtcNow, budgetRule.ToString(), model.User.GetLocalCurrency(), true, null)).GetAwaiter().GetResult();

                        if (newAmount != null)
                        {
                            budgetExplanationInCurrency = $" ( {string.Format(CultureInfo.InvariantCulture, "{0:0.00}", newAmount)} {model.User.GetLocalCurrency()} )";
                        }
                    }
                }

                string descriptionRule = null;

                // Period rules with no stored description of either kind get a generated
                // per-interval text. Otherwise the stored description is chosen by the sign of the
                // amount.
                if (string.IsNullOrWhiteSpace(highPriorityRule.Description) && string.IsNullOrWhiteSpace(highPriorityRule.DescriptionForCredit) && IsRuleByPeriod(highPriorityRule))
                {
                    descriptionRule = GetDescriptionForRuleByInterval(localizationManager.Language, userCompanyCurrency, currenciesWithBudget, highPriorityRule);
                }
                else
                {
                    descriptionRule = GetRuleDescriptionToShow(budgetOrValueToReimburse, highPriorityRule, localizationManager);
                }

                // Mandatory gives Failure. Ceilings and flat rates append a localized "amount
                // reimbursed" sentence built from budgetRule. Every other type gives a Warning.
                switch (highPriorityRule.RuleType)
                {
                    case RuleType.Mandatory:
                        return new RulesResult(highPriorityRule.Id, RulesResultState.Failure, highPriorityRule.Name, $"{descriptionRule}{budgetExplanationInCurrency}", budgetRuleInCurrency.Item2, budgetRuleInCurrency.Item1, highPriorityRule.RuleType, true);
                    case RuleType.Warning:
                        return new RulesResult(highPriorityRule.Id, RulesResultState.Warning, highPriorityRule.Name, $"{descriptionRule}{budgetExplanationInCurrency}", budgetRuleInCurrency.Item2, budgetRuleInCurrency.Item1, highPriorityRule.RuleType, allowExceptions: null, ruleUnit: highPriorityRule.Unit);
                    case RuleType.ReimbursableByCeiling:
                    case RuleType.ReimbursableByFlatRate:
                        return new RulesResult(highPriorityRule.Id, RulesResultState.Warning, highPriorityRule.Name,
                        $"{descriptionRule} - {localizationManager.GetLocalizedString(GetMessageForReimbursableByCeilingOrFlatRateRules(highPriorityRule.RuleType, budgetOrValueToReimburse), string.Format(CultureInfo.InvariantCulture, "{0:0.00}", budgetRule), currencyWithBudget, budgetExplanationInCurrency)}", budgetRuleInCurrency.Item2, budgetRuleInCurrency.Item1, highPriorityRule.RuleType, highPriorityRule.AllowExceptions, highPriorityRule.Unit, true, ruleIntervals?.RuleIntervals);
                    default:
                        return new RulesResult(highPriorityRule.Id, RulesResultState.Warning, highPriorityRule.Name, descriptionRule, budgetRuleInCurrency.Item2, budgetRuleInCurrency.Item1, highPriorityRule.RuleType, true);
                }
            }
            return null;
        }

        /// <summary>
        /// Maps a rule type to the state a broken rule of that type produces. Types not listed
        /// produce Success.
        /// </summary>
        public static RulesResultState ToRuleResultState(this RuleType ruleType)
        {
            switch (ruleType)
            {
                case RuleType.Mandatory:
                    {
                        return RulesResultState.Failure;
                    }

                case RuleType.Warning:
                case RuleType.ReimbursableByCeiling:
                case RuleType.ReimbursableByFlatRate:
                    {
                        return RulesResultState.Warning;
                    }

                default:
                    {
                        return RulesResultState.Success;
                    }
            }
        }

        /// <summary>
        /// Same test as the interval eligibility in GetRulesDescription, but without requiring the
        /// Invoice element type, and with the Invoice interval excluded.
        /// </summary>
        private static bool IsRuleByPeriod(Rule rule)
        {
            return (rule.RuleType == RuleType.Warning || rule.RuleType == RuleType.ReimbursableByCeiling || rule.RuleType == RuleType.Mandatory)
                && (rule.IntervalType.HasValue && Enum.IsDefined(typeof(IntervalTypeEnum), rule.IntervalType.Value))
                && (rule.IntervalType.Value != IntervalTypeEnum.Invoice);
        }

        /// <summary>
        /// True only for ceilings that carry at least one broken interval from the server.
        /// </summary>
        public static bool DoesRuleHasIntervals(RuleType? ruleType, RuleIntervals ruleIntervals)
        {
            return ruleType == RuleType.ReimbursableByCeiling && ruleIntervals != null && !ruleIntervals.BrokenRuleIntervals.IsNullOrEmpty();
        }

        /// <summary>
        /// unitsBudget multiplies the summed reimbursed values. GetHightestAffectedRule passes the
        /// number of people there. Missing values count as 0.
        /// </summary>
        public static decimal GetValueToReimburseFromRuleWithIntervals(this RuleIntervals ruleIntervals, decimal unitsBudget)
        {
            return (ruleIntervals?.BrokenRuleIntervals?.Sum(v => v.ReimbursedValueInInterval ?? 0) ?? 0) * unitsBudget;
        }

        /// <summary>
        /// A value of exactly zero gets the credit description as well.
        /// </summary>
        private static string GetRuleDescriptionToShow(decimal invoiceValueInCurrency, Rule rule, LocalizationManager localizationManager)
        {
            var descriptionRule = invoiceValueInCurrency > 0 ? rule.Description : rule.DescriptionForCredit;
            return descriptionRule;
        }

        /// <summary>
        /// A rule applies when its own conditions hold and its tags concern the user. A null rule
        /// never applies.
        /// </summary>
        private static bool IsMatched(Dictionary<PayIdType, string> userPayIds, List<Tag> groupsExceptUserGroupsBasedOnSimpleTag, ExtendedRule extendedRule, DateTime? dateFrom, DateTime? dateTo,
            Category category, bool? isBillable, bool? toReimbourse, string merchantCountryCode, bool? withCoworker, bool? withContact, Tuple<decimal?, decimal?> unitBudgets, Tuple<decimal?, decimal?> budgets,
            FavoriteTypeEnum? departureFavoriteType, FavoriteTypeEnum? arrivalFavoriteType, decimal? distanceInKm, Dictionary<Guid, string> customFields, Guid? projectId, string currency, string invoiceCurrency, DateTime? invoiceCreationDate,
            Dictionary<string, string> companySettings, List<Absence> absenceList, string language, bool? isInvoicesNumberLimitBroken = null, int? mileageOccurence = null, DateTime? invoiceDate = null, Dictionary<Guid, CustomFieldValue> customFieldValues = null)
        {
            if (extendedRule == null)
                return false;

            if (!IsMatched(extendedRule, currency, invoiceCurrency, dateFrom, dateTo, category, isBillable, toReimbourse, merchantCountryCode, withCoworker, withContact, unitBudgets, budgets, invoiceCreationDate,
                        companySettings, absenceList, language, departureFavoriteType, arrivalFavoriteType, distanceInKm, customFields, projectId, isInvoicesNumberLimitBroken, mileageOccurence, invoiceDate, customFieldValues))
                return false;

            return TagsHelpers.IsMatched(userPayIds, extendedRule.Tags, groupsExceptUserGroupsBasedOnSimpleTag);
        }

        /// <summary>
        /// Returns the rule name for the language, matched by its lower-case code, or the default
        /// Name when there is none. A null language throws.
        /// </summary>
        public static string GetRuleNames(RuleInDb rule, string language)
        {
            var ruleNames = rule.GetRuleNames();

            if (!ruleNames.IsNullOrEmpty() && ruleNames.ContainsKey(language.ToLowerInvariant()) && ruleNames.TryGetValue(language.ToLowerInvariant(), out var ruleName))
            {
                return ruleName;
            }

            return rule.Name;
        }

        /// <summary>
        /// Description precedence: the localized description for the language (when not blank),
        /// then the credit description if asked for and not blank, then the default description,
        /// and finally a text generated from the rule.
        /// </summary>
        public static string GetRuleDescription(RuleInDb rule, string language, string currency, bool forCredit = false, DistanceUnitEnum? userMileageDistanceUnit = null)
        {
            var ruleDescriptions = rule.GetRuleDescription();

            if (!ruleDescriptions.IsNullOrEmpty() && ruleDescriptions.ContainsKey(language.ToLowerInvariant()) && ruleDescriptions.TryGetValue(language.ToLowerInvariant(), out var ruleDescription) && !string.IsNullOrWhiteSpace(ruleDescription))
            {
                return ruleDescription;
            }

            var descriptionToReturn = forCredit && !string.IsNullOrWhiteSpace(rule.DescriptionForCredit) ? rule.DescriptionForCredit : rule.Description;

            if (!string.IsNullOrWhiteSpace(descriptionToReturn))
            {
                return descriptionToReturn;
            }

            return rule.GetDescription(language, currency, rule, forCredit, userMileageDistanceUnit);
        }

        /// <summary>
        /// Adds budget checks to IsMatchedWithoutBudget. The rule applies when its conditions
        /// match, the absence check passes, and either the value limit or the invoice-count limit
        /// is broken.
        /// </summary>
        private static bool IsMatched(Rule rule, string currency, string invoiceCurrency, DateTime? dateFrom, DateTime? dateTo, Category category, bool? isBillable, bool? toReimbourse, string merchantCountryCode, bool? withCoworker,
            bool? withContact, Tuple<decimal?, decimal?> unitBudgets, Tuple<decimal?, decimal?> budgets, DateTime? invoiceCreationDate, Dictionary<string, string> companySettings, List<Absence> absenceList, string language,
            FavoriteTypeEnum? departureFavoriteType = null, FavoriteTypeEnum? arrivalFavoriteType = null, decimal? distanceInKm = null, Dictionary<Guid, string> customFields = null, Guid? projectId = null, bool? isInvoicesNumberLimitBroken = null,
            int? mileageOccurence = null, DateTime? invoiceDate = null, Dictionary<Guid, CustomFieldValue> customFieldValues = null)
        {
            var ruleCurrenciesWithBudget = rule.GetRuleCurrencyWithBudget(currency);
            decimal? finalBudget;
            var finalBudgetInCurrency = ruleCurrenciesWithBudget?.Item2;

            // Per-invoice mileage rules scale their budget by the number of trips, as
            // GetAffectedInvoices does.
            if (category.IsMileage() && mileageOccurence != null && IsNotIntervalTypeRule(rule.IntervalType))
            {
                finalBudgetInCurrency = finalBudgetInCurrency * mileageOccurence;
            }

            // Per-invoice rules compare the per-unit value and interval rules the total.
            // Company-wide rules use the company-currency amount (Item2) and other rules the
            // invoice-currency amount.
            if (IsNotIntervalTypeRule(rule.IntervalType))
            {
                finalBudget = rule.ForAllCompany ? unitBudgets.Item2 : unitBudgets.Item1;
            }
            else
            {
                finalBudget = rule.ForAllCompany ? budgets.Item2 : budgets.Item1;
            }

            return IsMatchedWithoutBudget(rule, dateFrom, dateTo, category, isBillable, toReimbourse, merchantCountryCode, withCoworker,
                                                withContact, customFields, projectId, invoiceCurrency, ruleCurrenciesWithBudget?.Item1, invoiceCreationDate, invoiceDate, customFieldValues)
                && CheckRuleAbsence(rule, companySettings, dateFrom, dateTo, absenceList, language)
                && (IsLimitValueBroken(rule, finalBudget, departureFavoriteType, arrivalFavoriteType, distanceInKm, finalBudgetInCurrency)
                || IsInvoicesNumberLimitBroken(isInvoicesNumberLimitBroken));
        }

        private static bool IsInvoicesNumberLimitBroken(bool? isInvoicesNumberLimitBroken)
        {
            return isInvoicesNumberLimitBroken == true;
        }

        public static bool IsLimitValueBroken(Rule rule, decimal? unitBudget, FavoriteTypeEnum? departureFavoriteType, FavoriteTypeEnum? arrivalFavoriteType, decimal? distanceInKm, decimal? ruleBudget)
        {
            // A Mandatory interval rule with a zero budget is never broken by value here. Only the
            // invoice-count limit can break it.
            if (rule.RuleType == RuleType.Mandatory && rule.IntervalType.HasValue && rule.IntervalType.Value != IntervalTypeEnum.Invoice && ruleBudget == 0)
                return false;

            //Amount rule
            if (!(departureFavoriteType.HasValue || arrivalFavoriteType.HasValue || distanceInKm.HasValue) || IsAnAmountRule(rule.Unit))
            {
                // A null budget always counts as broken, and flat rates always apply so that their
                // fixed amount is used. Otherwise the value has to exceed the budget strictly: a
                // 50 budget with a 50 value does not break. The zero-budget case breaks for any
                // value of 0 or more.
                return ruleBudget == null || ruleBudget < unitBudget || (ruleBudget == 0 && ruleBudget <= unitBudget) || rule.RuleType == RuleType.ReimbursableByFlatRate;
            }
            //Mileage rule
            else if (!IsAnAmountRule(rule.Unit))
            {
                // Distance rules are judged on the trip's distance and endpoints instead of its
                // amount.
                return checkDepartureAndArrivalRule(rule, departureFavoriteType, arrivalFavoriteType, distanceInKm, ruleBudget);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Non-flat-rate distance rules break when the distance, converted to the rule's unit,
        /// exceeds the budget. In addition, either the rule must name no departure or arrival, or
        /// both favorite types must equal the rule's and the rule must be a ceiling. Flat-rate
        /// rules ignore the distance and apply on endpoints alone.
        /// </summary>
        private static bool checkDepartureAndArrivalRule(Rule rule, FavoriteTypeEnum? departureFavoriteType, FavoriteTypeEnum? arrivalFavoriteType, decimal? distanceInKm, decimal? ruleBudget)
        {
            var isLimitDepartureAndArrivalRuleBroken = departureFavoriteType.HasValue && arrivalFavoriteType.HasValue && rule.Departure == departureFavoriteType && rule.Arrival == arrivalFavoriteType &&
                (rule.RuleType == RuleType.ReimbursableByCeiling || rule.RuleType == RuleType.ReimbursableByFlatRate);
            var isRuleWithoutAirport = !(rule.Departure.HasValue || rule.Arrival.HasValue);
            if (rule.RuleType != RuleType.ReimbursableByFlatRate)
            {
                if (distanceInKm != null && ruleBudget != null)
                {
                    return ruleBudget < (rule.Unit == RuleUnitEnum.Km ? distanceInKm.Value : MileageHelpers.ConvertDistanceFromKmToMile(distanceInKm.Value))
                                                                    && (isLimitDepartureAndArrivalRuleBroken || isRuleWithoutAirport);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return isLimitDepartureAndArrivalRuleBroken || isRuleWithoutAirport;
            }
        }

        /// <summary>
        /// Checks every non-budget condition of a rule. Country lists are tested with a substring
        /// Contains on the stored string, and an empty merchant code fails any non-empty included
        /// or excluded list. Amount rules that are not company-wide also need the invoice currency
        /// to equal the rule currency, ignoring case; a null invoice currency throws.
        /// </summary>
        public static bool IsMatchedWithoutBudget(Rule rule, DateTime? dateFrom, DateTime? dateTo, Category category, bool? isBillable, bool? toReimbourse, string merchantCountryCode,
            bool? withCoworker, bool? withContact, Dictionary<Guid, string> customFields, Guid? projectId, string invoiceCurrency, string ruleCurrency, DateTime? invoiceCreationDate, DateTime? invoiceDate,
            Dictionary<Guid, CustomFieldValue> customFieldValues = null)
        {
            return rule != null
                && rule.IsActive
                && (!rule.CategoryRuleType.HasValue || (rule.CategoryRuleType.HasValue && CheckRuleCategory(rule.CategoryRuleType.Value, category, rule.Category_Id)))
                && (rule.IsBillable == null || (rule.IsBillable == isBillable))
                && CheckValueToReimburse(rule, toReimbourse)
                && (string.IsNullOrWhiteSpace(rule.IncludedCountries) || !string.IsNullOrWhiteSpace(rule.IncludedCountries) && !string.IsNullOrEmpty(merchantCountryCode) && rule.IncludedCountries.Contains(merchantCountryCode))
                && (string.IsNullOrWhiteSpace(rule.ExcludedCountries) || !string.IsNullOrWhiteSpace(rule.ExcludedCountries) && !string.IsNullOrEmpty(merchantCountryCode) && !rule.ExcludedCountries.Contains(merchantCountryCode))
                && (rule.WithCoworker == null || (rule.WithCoworker == withCoworker))
                && (rule.WithContact == null || (rule.WithContact == withContact))
                && CheckDynamicRulePeriod(rule, dateFrom, dateTo, invoiceCreationDate, invoiceDate) && CheckRulePeriod(rule, dateFrom, dateTo) && CheckCustomFieldValue(rule.CustomFieldsStr, customFields, projectId, customFieldValues, invoiceDate)
                && (!IsAnAmountRule(rule.Unit) || rule.ForAllCompany || invoiceCurrency.Equals(ruleCurrency, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A rule with no custom-field condition always matches. Otherwise the invoice's value for
        /// the rule's field, stored as a Guid string, must be one of the rule's allowed values. It
        /// must also be valid on the invoice date when value details are given. Failing that, the
        /// project Id is checked against the allowed values.
        /// </summary>
        private static bool CheckCustomFieldValue(string ruleCustomFieldStr, Dictionary<Guid, string> invoiceCustomFields, Guid? projectId, Dictionary<Guid, CustomFieldValue> customFieldValues,
            DateTime? invoiceDate)
        {
            if (!string.IsNullOrWhiteSpace(ruleCustomFieldStr))
            {
                var ruleCustomField = GetCustomFields(ruleCustomFieldStr);

                if (!invoiceCustomFields.IsNullOrEmpty())
                {
                    var invoiceCustomField = invoiceCustomFields.FirstOrDefault(c => c.Key.Equals(ruleCustomField.CustomField_Id));
                    if (ruleCustomField != null && ruleCustomField.CustomFieldValues != null &&
                            !invoiceCustomField.Key.Equals(Guid.Empty) &&
                            Guid.TryParse(invoiceCustomField.Value, out var matchedCustomFieldValueId) &&
                            ruleCustomField.CustomFieldValues.Any(rc => rc.Equals(matchedCustomFieldValueId)))
                    {
                        if (customFieldValues != null && invoiceDate.HasValue)
                        {
                            // Any value matched by the rule has to be present in the supplied
                            // details, otherwise this throws instead of returning false.
                            if (!customFieldValues.ContainsKey(matchedCustomFieldValueId))
                            {
                                throw new Exception($"Unknown custom field value ID {matchedCustomFieldValueId} in \"{ruleCustomFieldStr}\".");
                            }

                            var customFieldValue = customFieldValues[matchedCustomFieldValueId];
                            var selectedDate = invoiceDate.Value.Date;
                            var startDate = customFieldValue.StartDate?.Date;
                            var endDate = customFieldValue.EndDate?.Date;

                            // Both bounds are inclusive and compared by date only. A missing bound
                            // leaves that side open.
                            return (startDate == null || selectedDate >= startDate)
                    && (endDate == null || selectedDate <= endDate);
                        }

                        return true;
                    }
                }

                // Also reached when the invoice has custom fields but none matches, so the project
                // can still satisfy the rule.
                if (projectId != null)
                {
                    return ruleCustomField.CustomFieldValues.Any(rc => rc.Equals(projectId.Value));
                }

                return false;
            }
            return true;
        }

        private static bool CheckValueToReimburse(Rule rule, bool? toReimburse)
        {
            if (rule.RuleType == RuleType.ReimbursableByCeiling)
            {
                // Ceiling rules match unless either the invoice or the rule says explicitly "not
                // to reimburse"; null counts as yes on both sides.
                return (toReimburse ?? true)
                    && (rule.ToReimburse ?? true);
            }
            else
            {
                // Other rules match any invoice when the rule's flag is null. Otherwise the flags
                // must be equal, so an invoice with a null flag matches no rule that sets one.
                return (rule.ToReimburse == null) || ((rule.ToReimburse != null && rule.ToReimburse.Value == toReimburse));
            }
        }

        private static bool CheckRuleCategory(CategoryRuleType categoryRule, Category category, Guid? ruleCtageoryId)
        {
            switch (categoryRule)
            {
                case CategoryRuleType.All:
                    {
                        return true;
                    }
                case CategoryRuleType.AllExceptMileage:
                    {
                        return category == null || !category.IsMileage();
                    }
                case CategoryRuleType.Mileage:
                    {
                        return category.IsMileage();
                    }
                default:
                    {
                        // Matches the rule's category or the category's direct parent, one level
                        // up only.
                        return (ruleCtageoryId.HasValue && category != null) && (category.ParentCategory_Id == ruleCtageoryId || category.Id == ruleCtageoryId);
                    }
            }
        }

        /// <summary>
        /// Checks the rule's dynamic "older than N days, weeks, months or years" condition and its
        /// custom period. Without a start date, only rules whose PeriodType is None pass. Cases not
        /// handled return true.
        /// </summary>
        public static bool CheckDynamicRulePeriod(Rule rule, DateTime? dateFrom, DateTime? dateTo, DateTime? creationDate, DateTime? invoiceDate)
        {
            if (!dateFrom.HasValue)
            {// Date is dynamic (today's)
                return rule.PeriodType == PeriodType.None;
            }

            DateTime ruleCreationDate;
            // A missing or default creation date is replaced by today.
            if (creationDate == null || creationDate == DateTime.MinValue)
            {
                creationDate = DateTime.Today;
            }

            // The reference point keeps the creation date's day and takes its time of day from
            // dateTo, which is 00:00:00 when dateTo is null. This is done before dateTo falls back
            // to dateFrom.
            ruleCreationDate = new DateTime(creationDate.GetValueOrDefault().Year, creationDate.GetValueOrDefault().Month, creationDate.GetValueOrDefault().Day, dateTo.GetValueOrDefault().Hour, dateTo.GetValueOrDefault().Minute, dateTo.GetValueOrDefault().Second);
            dateTo = dateTo != null ? dateTo : dateFrom;

            if (rule != null && rule.IntervalType == IntervalTypeEnum.CustomPeriod)
            {
                // For a custom period, the invoice date has to fall between the rule's start and
                // end dates inclusive, compared by day.
                var isInCustomPeriod = rule.EndPeriodDate.GetValueOrDefault().Date >= invoiceDate.GetValueOrDefault().Date && rule.StartPeriodDate.GetValueOrDefault().Date <= invoiceDate.GetValueOrDefault().Date;
                return isInCustomPeriod;
            }
            else if (creationDate != null && rule != null && (rule.RuleType == RuleType.Mandatory || rule.RuleType == RuleType.Warning)
                && rule.StartDynamicPeriod != null && rule.DynamicPeriodType != null)
            {
                // Dynamic conditions apply only to Mandatory and Warning rules. They match when
                // the invoice's end date is older than the limit. For example, with 30 days, a
                // creation on 10 Mar and an end on 1 Feb, 37 > 30 gives true; with 2 weeks the
                // limit is 14 days.
                DateTime endDate = DateTime.Now;
                switch (rule.DynamicPeriodType)
                {
                    case IntervalTypeEnum.Day:
                        {
                            return (double?)rule.StartDynamicPeriod < (ruleCreationDate - dateTo.GetValueOrDefault()).TotalDays;
                        }
                    case IntervalTypeEnum.WeekDays:
                        {
                            return (double?)(rule.StartDynamicPeriod * 7) < (ruleCreationDate - dateTo.GetValueOrDefault()).TotalDays;
                        }
                    case IntervalTypeEnum.Month:
                        {
                            // For months and years, calendar arithmetic gives the cutoff, and
                            // dateTo has to be strictly before it.
                            endDate = ruleCreationDate.AddMonths(-rule.StartDynamicPeriod.Value);
                            return dateTo < endDate;
                        }
                    case IntervalTypeEnum.Year:
                        {
                            endDate = ruleCreationDate.AddYears(-rule.StartDynamicPeriod.Value);
                            return dateTo < endDate;
                        }
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the rule's fixed period against the invoice's date span. dateTo falls back to
        /// dateFrom, and without a start date only rules whose PeriodType is None pass.
        /// </summary>
        public static bool CheckRulePeriod(Rule rule, DateTime? dateFrom, DateTime? dateTo)
        {
            if (!dateFrom.HasValue)
            {// Date is dynamic (today's)
                return rule.PeriodType == PeriodType.None;
            }

            dateTo = dateTo != null ? dateTo : dateFrom;

            switch (rule.PeriodType)
            {
                case PeriodType.Between:
                    {
                        // Between matches when the spans overlap and at least one invoice end lies
                        // within the rule period. For example, rule 1–10 with invoice 5–15
                        // matches, while invoice 1–20 does not.
                        return rule.EndPeriodDate.GetValueOrDefault().Date >= dateFrom.GetValueOrDefault().Date
                            && rule.StartPeriodDate.GetValueOrDefault().Date <= dateTo.GetValueOrDefault().Date
                            && (rule.StartPeriodDate.GetValueOrDefault().Date <= dateFrom.GetValueOrDefault().Date || rule.EndPeriodDate.GetValueOrDefault().Date >= dateTo.GetValueOrDefault().Date);
                    }
                case PeriodType.Outside:
                    {
                        // Outside matches when any part of the invoice lies before the rule start
                        // or after the rule end.
                        return (rule.StartPeriodDate.GetValueOrDefault().Date > dateFrom.GetValueOrDefault().Date || rule.EndPeriodDate.GetValueOrDefault().Date < dateTo.GetValueOrDefault().Date);
                    }
                case PeriodType.Weekends:
                    {
                        // Weekends needs either end of the span to fall on a Saturday or Sunday.
                        // Weekdays, further down, needs both ends to be weekdays. Days in between
                        // are not checked.
                        return ((dateFrom.Value.DayOfWeek == DayOfWeek.Saturday || dateFrom.Value.DayOfWeek == DayOfWeek.Sunday) || dateTo.Value.DayOfWeek == DayOfWeek.Saturday || dateTo.Value.DayOfWeek == DayOfWeek.Sunday);
                    }
                case PeriodType.BeforeSelectedDate:
                    {
                        // Before and after use only StartPeriodDate, and both invoice dates must
                        // lie strictly on the named side of it.
                        return (rule.StartPeriodDate.GetValueOrDefault().Date > dateFrom.GetValueOrDefault().Date) && (rule.StartPeriodDate.GetValueOrDefault().Date > dateTo.GetValueOrDefault().Date);
                    }
                case PeriodType.AfterSelectedDate:
                    {
                        return (rule.StartPeriodDate.GetValueOrDefault().Date < dateFrom.GetValueOrDefault().Date) && (rule.StartPeriodDate.GetValueOrDefault().Date < dateTo.GetValueOrDefault().Date);
                    }
                case PeriodType.Weekdays:
                    {
                        return (dateFrom.Value.DayOfWeek != DayOfWeek.Saturday && dateFrom.Value.DayOfWeek != DayOfWeek.Sunday) && (dateTo.Value.DayOfWeek != DayOfWeek.Saturday && dateTo.Value.DayOfWeek != DayOfWeek.Sunday);
                    }
                case PeriodType.None:
                    {
                        return true;
                    }
                default:
                    {
                        // Unknown period types never match.
                        return false;
                    }
            }
        }

        public static bool isInAbsencePeriod(Rule rule, DateTime? dateFrom, DateTime? dateTo, List<Absence> absenceList)
        {
            // An absence counts when it is confirmed, has both dates, overlaps the invoice span
            // inclusively, and shares at least one flag with the rule's absence types. The caller
            // guarantees that AbsenceTypes has a value.
            return absenceList.Any(absence => absence.State == AbsenceState.Confirmed
                                                && absence.StartDate.HasValue && absence.EndDate.HasValue
                                                && IsOverlappedDates(dateFrom, dateTo, absence.StartDate, absence.EndDate)
                                                && (rule.AbsenceTypes.Value & absence.AbsenceType) != 0);
        }

        /// <summary>
        /// Rules without absence types, or companies without the absence feature, always pass. An
        /// absence-bound rule passes only while the user is absent on the invoice dates, and then
        /// needs at least one of the two dates.
        /// </summary>
        public static bool CheckRuleAbsence(Rule rule, Dictionary<string, string> companySettings, DateTime? dateFrom, DateTime? dateTo, List<Absence> absenceList, string language)
        {
            if (!SettingsHelpers.HasAbsences(companySettings) || !rule.AbsenceTypes.HasValue)
            {
                return true;
            }

            if (!dateTo.HasValue && !dateFrom.HasValue)
            {
                return false;
            }

            // A missing date on one side takes the other side's value, so a single-day check
            // compares the same day twice.
            dateTo = dateTo != null ? dateTo : dateFrom;
            dateFrom = dateFrom != null ? dateFrom : dateTo;

            if (!absenceList.IsNullOrEmpty() && isInAbsencePeriod(rule, dateFrom, dateTo, absenceList))
            {
                // Writes localized absence texts onto the rule object itself, so the same rule
                // instance carries them for later display.
                rule.absenceRuleNameStr = GetLocalizedString(language, "complianceIssue.ruleExceptAbsence.Name");
                rule.absenceDescriptionStr = GetLocalizedString(language, "complianceIssue.ruleExceptAbsence.description");
                return true;
            }
            return false;
        }

        public static bool isRuleTypeReimbursableByCeilingOrFlatRate(RuleType? ruleType)
        {
            return ruleType != null && (ruleType == RuleType.ReimbursableByFlatRate || ruleType == RuleType.ReimbursableByCeiling);
        }

        /// <summary>
        /// Returns the first rule after SortRules for the company's setting, or null when the list
        /// is empty.
        /// </summary>
        public static ExtendedRule GetHighestPriorityRule(List<ExtendedRule> rules, Dictionary<string, string> companySettings)
        {
            //Get Highest rule
            var sortedRules = SortRules(rules, SettingsHelpers.HasMultipleRulesAtTheSameTime(companySettings));

            return sortedRules?.FirstOrDefault();
        }

        /// <summary>
        /// Ranks rules by RuleOrder, highest first. Ties are broken by interval type, fixed period
        /// type, dynamic period type and absence type, each in the list order below. A missing
        /// interval gets index 0, the same as Invoice. A value not in its list, such as several
        /// absence flags combined, gets index -1 and sorts ahead of the listed values.
        /// </summary>
        public static List<T> SortRulesByRuleOrderThenPriority<T>(IEnumerable<T> rules) where T : Rule
        {

            List<PeriodType> ordredPriorityType = new List<PeriodType>() { PeriodType.Between, PeriodType.AfterSelectedDate, PeriodType.BeforeSelectedDate, PeriodType.Outside, PeriodType.Weekends, PeriodType.Weekdays, PeriodType.None };
            List<IntervalTypeEnum> ordredPriorityIntervalType = new List<IntervalTypeEnum>() { IntervalTypeEnum.Invoice, IntervalTypeEnum.Day, IntervalTypeEnum.WeekDays, IntervalTypeEnum.Month, IntervalTypeEnum.Year, IntervalTypeEnum.CustomPeriod };
            List<AbsenceTypes> ordredPriorityAbsenceTypes = new List<AbsenceTypes>() { AbsenceTypes.PaidLeave, AbsenceTypes.Sickness, AbsenceTypes.RTT, AbsenceTypes.Other };
            return rules
                 .OrderByDescending(r => r.RuleOrder)
                 .ThenBy(r => r.IntervalType.HasValue ? ordredPriorityIntervalType.IndexOf(r.IntervalType.Value) : 0)
                 .ThenBy(rule => ordredPriorityType.IndexOf(rule.PeriodType))
                 .ThenBy(r => r.DynamicPeriodType.HasValue ? ordredPriorityIntervalType.IndexOf(r.DynamicPeriodType.Value) : 0)
                 .ThenBy(r => r.AbsenceTypes.HasValue ? ordredPriorityAbsenceTypes.IndexOf(r.AbsenceTypes.Value) : 0).ToList();
        }

        /// <summary>
        /// Stable partition of the sorted rules: Mandatory rules first, then the rest. When the
        /// company allows multiple rules at once, warnings are moved after the other non-mandatory
        /// types, each group keeping its order.
        /// </summary>
        public static List<ExtendedRule> SortRules(IEnumerable<ExtendedRule> rules, bool hasMultipleRulesAtTheSameTime = false)
        {
            rules = SortRulesByRuleOrderThenPriority(rules);
            var mandatoryRules = rules.Where(r => r.RuleType == RuleType.Mandatory);

            var otherRules = rules.Where(r => r.RuleType != RuleType.Mandatory);
            if (hasMultipleRulesAtTheSameTime)
            {
                var warningRules = otherRules.Where(r => r.RuleType == RuleType.Warning);
                var notWarningRules = otherRules.Where(r => r.RuleType != RuleType.Warning);
                otherRules = notWarningRules.Concat(warningRules).ToList();
            }

            return mandatoryRules.Concat(otherRules).ToList();
        }

        /// <summary>
        /// Get InvoiceSelectedDate
        /// for Mileage, it's the StartPeriod
        /// for SUBSCRIPTION , it's the SubScriptionStartDate
        /// else it's the DateInvoice.
        /// </summary>
        /// <returns>The invoice selected date.</returns>
        /// <param name="invoice">Invoice.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static DateTime? GetInvoiceSelectedDate<T>(T invoice) where T : IExportableElement
        {
            if (invoice.IsMileage)
            {
                // For mileage, the trip's start of period is shifted by the invoice's date offset
                // through GetDateWithOffset.
                return invoice.GetDateWithOffset(invoice.GetMileageExpenses().StartPeriod);
            }

            if (invoice.IsSubscriptionUseType())
            {
                return invoice.GetSubscriptionStartDate();
            }
            return invoice.GetDateInvoice();
        }

        /// <summary>
        /// Variant for a saved invoice. It returns a one-item list holding the highest-priority
        /// broken rule, or null when no rule is broken. The invoice date is passed as the start of
        /// the span and the selected date (trip start or subscription start) as its end. Mileage
        /// data supplies the distance and endpoints.
        /// </summary>
        public static List<BrokenRule> GetInvoiceBrokenRules<T>(Dictionary<PayIdType, string> userPayIds, List<Tag> groupsExceptUserGroupsBasedOnSimpleTag, List<ExtendedRule> rules, T invoice, string language, string companyCurrency, Dictionary<string, string> companySettings, List<Absence> absenceList, bool applyToSubscriptions = false) where T : IExportableElement
        {
            var invoiceSelectedDateFrom = GetInvoiceSelectedDate<T>(invoice);
            var mileage = invoice.GetMileageExpenses();
            var departureFavoriteType = mileage?.DepartureFavoriteType;
            var arrivalFavoriteType = mileage?.ArrivalFavoriteType;
            var distanceInKm = mileage?.Distance;

            var affectedRules = GetAffectedRules(userPayIds, groupsExceptUserGroupsBasedOnSimpleTag, rules, invoice.FullUnits, new Tuple<decimal?, decimal?>(invoice.Value, invoice.ValueInCurrency), invoice.GetDateInvoice(), invoiceSelectedDateFrom, invoice.Category, invoice.IsBillable, invoice.ToReimburse, invoice.MerchantCountry, ViewModel.HasContactByType(invoice.GetGuests(), true), ViewModel.HasContactByType(invoice.GetGuests(), false), invoice.ReimbursementRate, companyCurrency, invoice.Currency, invoice.DateCreation, companySettings, language, absenceList, invoice.GetUseType(), applyToSubscriptions, departureFavoriteType, arrivalFavoriteType, distanceInKm, invoice.GetCustomFields(), invoice.Project_Id);

            var highestPriorityRule = GetHighestPriorityRule(affectedRules, companySettings);
            if (highestPriorityRule != null)
            {
                var budgetRuleInCurrency = highestPriorityRule.GetRuleCurrencyWithBudget(companyCurrency);
                return new List<BrokenRule>() { new BrokenRule(highestPriorityRule, language, budgetRuleInCurrency) };
            }
            return null;
        }

        public static int GetInternalGuestsCount(List<Guest> guests)
        {
            // A guest whose IsCoworker is null counts as a coworker.
            return guests.IsNullOrEmpty() ? 0 : guests.Count(g => g.IsCoworker == null || g.IsCoworker.Value);
        }

        public static string GetLocalizedString(string language, string key, params object[] args)
        {
            return LocalizationManager.GetLocalizationManager(language).GetLocalizedString(key, args);
        }

        public static Dictionary<string, decimal?> GetCurrenciesWithBudget(string currenciesWithBudget)
        {
            try
            {
                // The stored value is a JSON object mapping a currency code or unit to a budget.
                // Blank input, or input that fails to deserialize, gives null.
                return !string.IsNullOrWhiteSpace(currenciesWithBudget) ? SerializationHelpers.FromSerializedString<Dictionary<string, decimal?>>(currenciesWithBudget, SerializationType.Json) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Lists every interval of the rule that a multi-unit invoice touches. The order is the
        /// first interval, then the last, then those in between, so it is not chronological. Rules
        /// that cumulate by invoice value, and single-unit or per-invoice cases, get only the first
        /// interval. The invoice date and the rule's interval must be set.
        /// </summary>
        public static List<Tuple<DateTime, DateTime>> GetAllIntervalsFromDateInvoice(Invoice invoice, Rule rule, Category invoiceCategory, Dictionary<string, string> companySettings)
        {
            List<Tuple<DateTime, DateTime>> tuples = new List<Tuple<DateTime, DateTime>>();

            var intervalType = rule.IntervalType.Value;
            var firstTuple = GetDatesFromIntervalType(invoice.DateInvoice.Value, rule, invoice.DateUtcOffset);
            tuples.Add(firstTuple);

            DateTime dateToSearch;
            Tuple<DateTime, DateTime> tupleToSearch = null;

            if (SettingsHelpers.GetRuleCumulationType(rule, companySettings) == RuleCumulationTypeEnum.InvoiceValue)
            {
                return tuples;
            }
            // For example, a weekly rule and an invoice from Monday the 3rd with 20 units ends on
            // the 22nd. This adds the week of the 17th–23rd to the week of the 3rd–9th.
            if (invoice.GetUnits() > 1 && invoiceCategory.HasUnits() && !IsNotIntervalTypeRule(intervalType))
            {
                dateToSearch = invoice.GetDateInvoice().Value.AddDays((double)invoice.GetUnits() - 1);
                tupleToSearch = GetDatesFromIntervalType(dateToSearch, rule, invoice.DateUtcOffset);
                // Tuple equality compares the two dates, so an end interval equal to the first one
                // is not added twice.
                if (!tuples.Contains(tupleToSearch))
                {
                    tuples.Add(tupleToSearch);
                }
            }
            else
            {
                return tuples;
            }

            // Starts one second after the first interval ends and steps one interval at a time. In
            // the example it adds the 10th–16th, then stops at the 17th. When the last interval
            // directly follows the first, the loop adds nothing.
            for (DateTime date = firstTuple.Item2.AddSeconds(1); date < tupleToSearch.Item1; date = GetDateToAdd(date, intervalType, rule))
            {
                var key = new Tuple<DateTime, DateTime>(date, GetDateToAdd(date, intervalType, rule).AddSeconds(-1));
                tuples.Add(key);
            }

            return tuples;
        }

        /// <summary>
        /// Moves a date forward by one interval. For a custom period it jumps to the rule's end
        /// date at midnight. The Invoice interval, and any other value, throws rather than
        /// returning an unchanged date.
        /// </summary>
        private static DateTime GetDateToAdd(DateTime date, IntervalTypeEnum intervalType, Rule rule)
        {
            switch (intervalType)
            {
                case IntervalTypeEnum.Day:
                    {
                        date = date.AddDays(1);
                        break;
                    }
                case IntervalTypeEnum.WeekDays:
                    {
                        date = date.AddDays(7); //first day of the new week
                        break;
                    }
                case IntervalTypeEnum.Month:
                    {
                        date = date.AddMonths(1);
                        break;
                    }
                case IntervalTypeEnum.Year:
                    {
                        date = date.AddYears(1);
                        break;
                    }
                case IntervalTypeEnum.CustomPeriod:
                    {
                        date =  new DateTime(rule.EndPeriodDate.Value.Year, rule.EndPeriodDate.Value.Month, rule.EndPeriodDate.Value.Day);
                        break;
                    }
                default:
                    {
                        throw new Exception("Date should be updated to avoid infinite loop");
                    }
            }
            return date;
        }

        /// <summary>
        /// Returns the interval of the given type that contains the invoice date. Each interval
        /// runs from the start of a day to one second before the next interval begins.
        /// </summary>
        public static Tuple<DateTime, DateTime> GetDatesFromIntervalType(DateTime invoiceDate, Rule rule, double? offset)
        {
            DateTime? firstDate;
            DateTime? secondDate;
            // Local times are converted to UTC, then the offset in hours is added, with 2 when
            // none is given. For example, 23:30 UTC with offset 2 becomes 01:30 on the next day,
            // so the interval is based on that next day.
            invoiceDate = invoiceDate.Kind == DateTimeKind.Local ? invoiceDate.ToUniversalTime().AddHours(offset ?? 2) : invoiceDate.AddHours(offset ?? 2);
            invoiceDate = invoiceDate.Date;
            invoiceDate = DateTime.SpecifyKind(invoiceDate, DateTimeKind.Utc);
            firstDate = null;
            secondDate = null;
            switch (rule.IntervalType.Value)
            {
                case IntervalTypeEnum.Day: //each day, check start of day and end of day for max 1 day
                    {
                        firstDate = invoiceDate;
                        secondDate = invoiceDate.AddDays(1).AddSeconds(-1);
                        break;
                    }
                case IntervalTypeEnum.WeekDays: //each week
                    {
                        // Weeks start on Monday. (DayOfWeek + 6) % 7 gives 0 for Monday and 6 for
                        // Sunday, so Sunday the 9th maps back to Monday the 3rd.
                        firstDate = invoiceDate.AddDays(-(((int)invoiceDate.DayOfWeek + 6) % 7));
                        secondDate = firstDate.Value.AddDays(7).AddSeconds(-1);
                        break;
                    }
                case IntervalTypeEnum.Month: //each month
                    {
                        firstDate = new DateTime(invoiceDate.Year, invoiceDate.Month, 1);
                        secondDate = firstDate.Value.AddMonths(1).AddSeconds(-1);
                        break;
                    }
                case IntervalTypeEnum.Year: //each year
                    {
                        firstDate = new DateTime(invoiceDate.Year, 1, 1);
                        secondDate = firstDate.Value.AddYears(1).AddSeconds(-1);
                        break;
                    }
                case IntervalTypeEnum.CustomPeriod: //each custom period
                    {
                        // A custom period ignores the invoice date and spans the rule's start and
                        // end dates, with the whole end day included.
                        firstDate = new DateTime(rule.StartPeriodDate.Value.Year, rule.StartPeriodDate.Value.Month, rule.StartPeriodDate.Value.Day);
                        secondDate = new DateTime(rule.EndPeriodDate.Value.Year, rule.EndPeriodDate.Value.Month, rule.EndPeriodDate.Value.Day).AddDays(1).AddSeconds(-1);
                        break;
                    }
                default:
                    {
                        // The Invoice interval yields a zero-length interval at the normalized
                        // day.
                        firstDate = invoiceDate;
                        secondDate = invoiceDate;
                        break;
                    }
            }

            return new Tuple<DateTime, DateTime>(firstDate.Value, secondDate.Value);
        }

        /// <summary>
        /// Collects the distinct intervals that contain each invoice's start date. Days covered
        /// later by multi-day invoices do not add intervals here. Invoices without a date, a null
        /// rule and rules without an interval are skipped.
        /// </summary>
        public static List<Tuple<DateTime, DateTime>> GetRuleIntervals(Rule rule, List<ExtendedInvoice> listeInvoices)
        {
            List<Tuple<DateTime, DateTime>> intervals = new List<Tuple<DateTime, DateTime>>();

            foreach (var invoice in listeInvoices)
            {
                if (invoice != null && rule != null && rule.IntervalType != null && invoice.GetDateInvoice() != null)
                {
                    var firstAndlastDate = GetDatesFromIntervalType(invoice.GetDateInvoice().Value, rule, invoice.DateUtcOffset);
                    intervals.Add(firstAndlastDate);
                }
            }

            return intervals.Distinct().ToList();
        }

        /// <summary>
        /// Builds the "budget per period" text. The budget is not converted to the user's distance
        /// unit here. A Mandatory rule with an invoice-count limit describes the count alone when
        /// its budget is null or 0, and the count together with the budget otherwise.
        /// </summary>
        public static string GetDescriptionForRuleByInterval(string language, string currency, Dictionary<string, decimal?> currenciesWithBudget, Rule rule)
        {
            string actionTime = string.Empty;

            switch (rule.IntervalType)
            {
                case IntervalTypeEnum.Day:
                    actionTime = GetLocalizedString(language, "exception.invoice.rulePerPeriod.perDay");
                    break;
                case IntervalTypeEnum.WeekDays:
                    actionTime = GetLocalizedString(language, "exception.invoice.rulePerPeriod.perWeekDays");
                    break;
                case IntervalTypeEnum.Month:
                    actionTime = GetLocalizedString(language, "exception.invoice.rulePerPeriod.perMonth");
                    break;
                case IntervalTypeEnum.Year:
                    actionTime = GetLocalizedString(language, "exception.invoice.rulePerPeriod.perYear");
                    break;
                case IntervalTypeEnum.CustomPeriod:
                    actionTime = GetLocalizedString(language, "exception.invoice.rulePerPeriod.perCustomPeriod", FormatDate(rule.StartPeriodDate, language), FormatDate(rule.EndPeriodDate, language));
                    break;
                default: break;
            }

            getCurrencyWithBudget(currency, currenciesWithBudget, rule.ForAllCompany, rule.Unit, out string currencyOrUnitForDescription, out decimal? budget);

            if (rule.RuleType != RuleType.Mandatory || !rule.InvoicesNumberLimit.HasValue)
                return GetLocalizedString(language, "exception.invoice.rulePerPeriod.description", string.Format(CultureInfo.InvariantCulture, "{0:0.00}", budget), currencyOrUnitForDescription, actionTime, rule.Name);
            else if (!budget.HasValue || budget.Value == 0)
                return GetLocalizedString(language, "exception.invoice.rulePerPeriod.invoicesNumberLimt.description", rule.InvoicesNumberLimit.Value, actionTime, rule.Name);
            else
                return GetLocalizedString(language, "exception.invoice.rulePerPeriod.invoicesNumberLimtWithBudget.description", rule.InvoicesNumberLimit.Value, actionTime, string.Format(CultureInfo.InvariantCulture, "{0:0.00}", budget), currencyOrUnitForDescription, rule.Name);
        }

        /// <summary>
        /// Parses the rule's JSON custom-field condition. CheckCustomFieldValue only calls it with
        /// non-blank text.
        /// </summary>
        public static CustomFieldDetailsForRule GetCustomFields(string customFieldsStr)
        {
            return SerializationHelpers.FromSerializedString<CustomFieldDetailsForRule>(customFieldsStr, SerializationType.Json);
        }

        public static string SetCustomFieldsStr(CustomFieldDetailsForRule customFields)
        {
            return SerializationHelpers.ToSerializedString(customFields, SerializationType.Json, false);
        }

        /// <summary>
        /// Regenerates both the normal and the credit description from the rule's current settings,
        /// overwriting any text already there. When the localized descriptions already have an
        /// entry for the user's language, that entry is replaced too. Entries for other languages
        /// are kept, and no new entry is added.
        /// </summary>
        public static void SetRuleDescriptionForUpdateContext(RuleWithAssignTagsInput newRule, string companyCurrency, LocContext locContext)
        {
            newRule.Rule.Description = GetRulesDescription(locContext.UserLanguage, companyCurrency, newRule.Rule.GetCurrenciesOrUnitWithBudget(companyCurrency), newRule.Rule, null, false);

            newRule.Rule.DescriptionForCredit = GetRulesDescription(locContext.UserLanguage, companyCurrency, newRule.Rule.GetCurrenciesOrUnitWithBudget(companyCurrency), newRule.Rule, null, true);

            var dictionaryDescriptions = newRule.Rule.GetRuleDescription();
            if (dictionaryDescriptions != null && dictionaryDescriptions.ContainsKey(locContext.UserLanguage.ToLowerInvariant()) && !string.IsNullOrEmpty(newRule.Rule.Description))
            {
                dictionaryDescriptions[locContext.UserLanguage.ToLowerInvariant()] = newRule.Rule.Description;
                newRule.Rule.SetRuleDescriptionStr(dictionaryDescriptions);
            }
        }

        public static bool IsOverlappedDates(DateTime? startDateToCheck, DateTime? endDateToCheck, DateTime? validatedStartDate, DateTime? validatedEndDate)
        {
            // Inclusive overlap test. Either end of the checked range inside the validated range,
            // or the checked range covering it completely, counts. A null date makes its
            // comparisons false.
            return (startDateToCheck >= validatedStartDate && startDateToCheck <= validatedEndDate)
                    || (endDateToCheck >= validatedStartDate && endDateToCheck <= validatedEndDate)
                    || (startDateToCheck <= validatedStartDate && endDateToCheck >= validatedEndDate);
        }

        /// <summary>
        /// If user has miles and rule is in kilometers, return budget into miles (and vice versa).
        /// </summary>
        public static decimal ConvertRuleDistanceToUserDistanceUnit(RuleUnitEnum ruleUnit, DistanceUnitEnum userMileageDistanceUnit, decimal ruleDistance)
        {
            //if rule wait for km and user has km : return ruleBudget
            //if rule wait for miles and user has mile : return ruleBudget
            if (ruleUnit == RuleUnitEnum.Km && userMileageDistanceUnit == DistanceUnitEnum.Km || ruleUnit == RuleUnitEnum.Mi && userMileageDistanceUnit == DistanceUnitEnum.Mi)
                return ruleDistance;
            //if rule wait for km and user has miles : return budget in miles
            else if (ruleUnit == RuleUnitEnum.Km && userMileageDistanceUnit == DistanceUnitEnum.Mi)
                return MileageHelpers.ConvertDistanceFromKmToMile(ruleDistance);
            //if rule wait for miles and user has km : return budget in kilometers
            else
                return MileageHelpers.ConvertDistanceFromMileToKm(ruleDistance);
        }

        /// <summary>
        /// Get category rule types to display in Rule module's choice.
        /// </summary>
        public static List<CategoryRuleType> GetCategoryRuleTypeForFilter(bool isMileage)
        {
            // Mileage rules can target all categories or mileage only. Other rules can target all
            // categories or all except mileage.
            if (isMileage)
            {
                return new List<CategoryRuleType>() { CategoryRuleType.All, CategoryRuleType.Mileage };
            }
            else
            {
                return new List<CategoryRuleType>() { CategoryRuleType.All, CategoryRuleType.AllExceptMileage };
            }
        }

        private static string FormatDate(DateTime? date, string language)
        {
            // Returns null for a null date and for a language missing from the culture map.
            if (date == null || !NoteDeFraisPortable.Constants.CultureCodesByLangage.TryGetValue(language, out string cultureCode))
                return null;

            var culture = new CultureInfo(cultureCode);
            string shortPattern = culture.DateTimeFormat.ShortDatePattern;
            // Only the pattern comes from the target culture. ToString(string) formats with the
            // current culture, so the date separator and any month names follow the device's
            // culture.
            return date.Value.ToString(shortPattern);
        }
    }
}
