/*
 * Works out which expense categories, payment instruments, meal options and transactions the
 * current user can pick on an invoice form, and loads delegated access. Categories are filtered by
 * tags and activity first, then narrowed to the ids allowed by the selected project and by the
 * selected custom field values. Parent ids are widened to include child categories before the two
 * id lists are intersected. Payment instruments are filtered by activity and advance balance,
 * adjusted for selected transactions, then labelled and sorted. The meal lists must be populated
 * before the meal-time defaults and ReloadMealTime are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.DotNetExtensions.Deprecated;
using Bratera.Foundations.Globalization;
using Bratera.Helpers;
using Bratera.Service.Client;
using Bratera.Service.Common;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using NoteDeFraisPortable.Helpers;
using DateTimeOffset = System.DateTimeOffset;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        public List<Category> GetMatchedCategories(Invoice invoice, bool isSpecial)
        {
            // Group ids come from the user's own tags and are reused for every category, so they
            // are computed once instead of inside the per-category predicate.
            var userGroupsExceptTransationTags = GetGroupsExceptUserGroupsBasedOnSimpleTags(User.Id, GetObjectTags(User.Id, true));

            // A category must match the requested IsSpecial flag and be invoice-use (or the
            // invoice must be subscription-use). It must also be active or already assigned to
            // this invoice, so an inactive category stays selectable on an invoice that uses it.
            // It must also pass the tag match. A null invoice drops both invoice-based exceptions.
            return Categories.Where(c =>
                    c.IsSpecial == isSpecial &&
                    (c.IsInvoiceUseType() || (invoice != null && invoice.IsSubscriptionUseType())) &&
                    ((c.GetIsActive() || (invoice != null && c.Id == invoice.Category_Id)) &&
                    TagsHelpers.IsMatched(GetUserPayIdsDict(), GetObjectTags(c.Id, false), userGroupsExceptTransationTags))
                ).ToList();
        }

        public Category GetMileageCategory(Invoice invoice)
        {
            // Only special categories are searched. The result is null when no visible special
            // category is mileage.
            var matchedCategories = CategoriesHelper.GetVisibleCategories(GetMatchedCategories(invoice, true));
            return matchedCategories?.FirstOrDefault(c => c.IsMileage());
        }

        public Category GetEmptyCategory()
        {
            // Guid.Empty marks this as the "no category" placeholder, and
            // SelectCategoryFromAssignableCategories turns it back into null.
            return new Category()
            {
                Id = Guid.Empty,
                Name = Localization.GetLocalizedString("invoice.form.noCategory")
            };
        }

        public List<Category> GetAssignableCategories(IWithCustomFields elementWithCustomFields = null,
            List<CustomFieldValue> selectedCustomFieldValues = null, Project selectedProject = null,
            bool isSpecial = false)
        {
            // A non-null element that does not cast to an invoice gets no categories. A null
            // element goes on with a null invoice.
            var invoice = elementWithCustomFields.CastToInvoice();
            if (elementWithCustomFields != null && invoice == null)
            {
                return new List<Category>();
            }

            var matchedCategories = GetMatchedCategories(invoice, isSpecial);

            // Stays false unless at least one custom field value narrows the id list.
            bool filteredAtLeastOnce = false;
            // A null project, or a project with no category ids, gives an empty list, which means
            // no project restriction.
            var filteredProjectCategoriesList = selectedProject?.GetCategoriesIds() ?? new List<string>();
            if (!filteredProjectCategoriesList.IsNullOrEmpty())
            {
                // Expands the project's ids with the child categories that list them in
                // BrateraItems, so selecting a parent also allows its children.
                filteredProjectCategoriesList =
                    GetAllCategoriesFromParentCategories(matchedCategories, filteredProjectCategoriesList);
            }

            var filteredCFVsCategoriesList =
                GetCategoriesFromCFV(matchedCategories, selectedCustomFieldValues, out filteredAtLeastOnce);

            // Combines both restrictions into one id list. For example, project ids [A,B] with
            // custom-field ids [B,C] give [B].
            var globalIntersectList = IntersectProjectAndCFCategories(filteredProjectCategoriesList,
                filteredCFVsCategoriesList, filteredAtLeastOnce);

            // When neither source restricted anything, the matched categories are kept unchanged.
            // When a restriction applies but the intersection is empty, no category survives.
            if (filteredAtLeastOnce || !filteredProjectCategoriesList.IsNullOrEmpty())
                matchedCategories = GetCategoriesListFromStr(globalIntersectList, matchedCategories);

            // Special categories and those not active by default are removed here, so the
            // isSpecial argument only affects the earlier matching. The result is sorted by Name.
            return CategoriesHelper.GetVisibleCategories(matchedCategories)?.Where(c => (!c.IsSpecial))
                .Where(c => (c.GetIsActiveAsDefault()))
                .OrderBy(c => c.Name).ToList();
        }

        public Category SelectCategoryFromAssignableCategories(Category selectedCategory,
            List<Category> categoriesList)
        {
            // The empty placeholder id is always cleared. A non-special category is cleared when
            // it is missing from the list. A special category is kept even when absent.
            if (selectedCategory != null
                && (selectedCategory.Id == Guid.Empty
                    || (!selectedCategory.IsSpecial && !categoriesList.Any(c => c.Id == selectedCategory.Id))
                )
            )
            {
                selectedCategory = null;
            }

            return selectedCategory;
        }

        public List<Category> GetCategoriesListFromStr(List<string> categoryIdsStr,
            List<Category> allAssignableCategories)
        {
            var listOfCategoriesWhoseIdsAreContained = new List<Category>();
            if (!categoryIdsStr.IsNullOrEmpty() && !allAssignableCategories.IsNullOrEmpty())
            {
                // Each string must be a valid Guid format, or the Guid constructor throws
                // FormatException.
                var catIds = categoryIdsStr.Select(c => new Guid(c));
                // Keeps the order of allAssignableCategories, not the order of the ids. An empty
                // or null input on either side gives an empty list.
                listOfCategoriesWhoseIdsAreContained.AddRange(allAssignableCategories.Where(c =>
                    catIds.Contains(c.Id)));
            }

            return listOfCategoriesWhoseIdsAreContained;
        }

        public Category GetPreviousCategory(Invoice invoice, Category actualCategory, List<Category> listActiveCategories)
        {
            // The lookup needs invoice to be non-null whenever actualCategory is null and the list
            // is not.
            return actualCategory ?? listActiveCategories?.FirstOrDefault(c => c.Id == invoice.Category_Id);
        }

        private List<string> GetAllCategoriesFromParentCategories(List<Category> allAssignableCategories,
            List<string> parentCategories)
        {
            var result = parentCategories;

            // The loop covers only the entries of the original parent list, so children are added
            // for the given ids and not searched again from the children just found.
            for (var i = 0; i < parentCategories.Count; i++)
            {
                var currentParentCategory = parentCategories[i];
                var otherChildrenCategories = allAssignableCategories.Where(category =>
                {
                    // A category counts as a child of currentParentCategory when its BrateraItems
                    // contain that id. Example: parents ["A"], category "B" whose items include
                    // "A" gives ["A","B"].
                    var categoryIdBrateraItems = category.BrateraItems?.Select(cei => cei.Id.ToString());
                    return categoryIdBrateraItems != null && categoryIdBrateraItems.Contains(currentParentCategory);
                }).Select(category => category.Id.ToString()).ToList();

                // Parents with no children leave the list unchanged.
                if (!otherChildrenCategories.IsNullOrEmpty())
                {
                    result = result.ConcatList(otherChildrenCategories).ToList();
                }
            }

            // Distinct removes ids that both appear as parents and were added as children, or were
            // added by several parents.
            return result.Distinct().ToList();
        }

        private List<string> GetCategoriesFromCFV(List<Category> allAssignableCategories,
            List<CustomFieldValue> selectedCustomFieldValues, out bool filteredAtLeastOnce)
        {
            filteredAtLeastOnce = false;
            var globalCategoriesIdsIntersectList = new List<string>();
            if (!selectedCustomFieldValues.IsNullOrEmpty())
            {
                for (var index = 0; index < selectedCustomFieldValues.Count; index++)
                {
                    // Each value's ids are intersected with those of the earlier values. For
                    // example, values allowing [A,B] and then [B,C] give [B].
                    var cfv = selectedCustomFieldValues[index];
                    var cfvCategoriesIds = cfv?.GetCategoriesIds();
                    // A null value, or one with no category ids, imposes no restriction and is
                    // skipped.
                    if (!cfvCategoriesIds.IsNullOrEmpty())
                    {
                        cfvCategoriesIds = GetAllCategoriesFromParentCategories(allAssignableCategories, cfvCategoriesIds);

                        // When the running list is empty, as it is at the first value, the current
                        // value's ids replace it rather than being intersected.
                        if (!globalCategoriesIdsIntersectList.IsNullOrEmpty())
                        {
                            if (!cfvCategoriesIds.IsNullOrEmpty())
                                globalCategoriesIdsIntersectList =
                                    cfvCategoriesIds.Intersect(globalCategoriesIdsIntersectList).ToList();
                        }
                        else
                            globalCategoriesIdsIntersectList = cfvCategoriesIds;
                    }

                    // The flag is raised once any value has left a non-empty list behind. It is
                    // not cleared again afterwards.
                    if (!globalCategoriesIdsIntersectList.IsNullOrEmpty())
                    {
                        filteredAtLeastOnce = true;
                    }
                }
            }

            return globalCategoriesIdsIntersectList;
        }

        private List<string> IntersectProjectAndCFCategories(List<string> filteredProjectCategoriesList,
            List<string> filteredCFVsCategoriesList, bool filteredAtLeastOnce)
        {
            // No custom-field filtering returns the project ids as they are, possibly empty.
            // Custom-field filtering without project ids returns the custom-field ids. When both
            // exist, only shared ids are returned.
            return filteredAtLeastOnce
                ? filteredProjectCategoriesList.IsNullOrEmpty()
                    ? filteredCFVsCategoriesList
                    : filteredProjectCategoriesList.Intersect(filteredCFVsCategoriesList).ToList()
                : filteredProjectCategoriesList;
        }

        public List<PaymentInstrument> GetAssignablePaymentInstruments(Invoice invoice = null)
        {
            var hasManualConsumptionAdvance = CompanySettings.HasManualConsumptionAdvance();
            var hasDisabledCardTransactions = CompanySettings.CanAddTransactionsWithDisabledCard();

            var assignablePaymentInstruments = PaymentInstruments
                .Where(p => IsAssignablePaymentInstrument(p, invoice, hasManualConsumptionAdvance)).ToList();

            // Both adjustments only run when the company setting allows transactions on disabled
            // cards and an invoice is given.
            if (hasDisabledCardTransactions && invoice != null)
            {
                // Collects the payment instrument ids of the selected transactions. Empty ids
                // become null and are dropped, so only real ids remain.
                var selectedTransactionsPaymentInstrumentIds = SelectedTransactionsFromXamlForms?
                    .Select(transaction => transaction.PaymentInstrument_Id.IsNullOrEmpty() ? null : transaction.PaymentInstrument_Id)
                    .Where(paymentInstrumentId => paymentInstrumentId.HasValue);

                var currentPaymentInstrument =    
                    PaymentInstruments.FirstOrDefault(p=> p.Id.Equals(invoice.PaymentInstrument_Id));

                // The invoice's current instrument is removed when it is inactive (IsActive null
                // or false) and no selected transaction uses it. IsAssignablePaymentInstrument
                // would otherwise have kept it because the invoice references it.
                if (currentPaymentInstrument != null &&
                    (!currentPaymentInstrument.IsActive.HasValue || !currentPaymentInstrument.IsActive.Value) &&
                    (selectedTransactionsPaymentInstrumentIds.IsNullOrEmpty() ||
                     !selectedTransactionsPaymentInstrumentIds.Contains(currentPaymentInstrument.Id)))
                {
                    assignablePaymentInstruments = assignablePaymentInstruments
                        .Where(p => !p.Id.Equals(currentPaymentInstrument.Id)).ToList();
                }

                if (!selectedTransactionsPaymentInstrumentIds.IsNullOrEmpty())
                {
                    // Instruments used by the selected transactions are added back even when
                    // inactive. Union avoids adding one already in the list.
                    assignablePaymentInstruments = assignablePaymentInstruments
                        .Union(PaymentInstruments.Where(paymentInstrument =>
                            selectedTransactionsPaymentInstrumentIds.Contains(paymentInstrument.Id))).ToList();
                }
            }

            // FullName is set on the instances held in PaymentInstruments, so the label depends on
            // the last invoice passed here.
            assignablePaymentInstruments.ForEach(paymentInstrument =>
                paymentInstrument.FullName = paymentInstrument.GetPaymentInstrumentFullName(invoice));
            
            return assignablePaymentInstruments
                .OrderBy(p => p.Name)
                .ToList();
        }

        public bool IsAssignablePaymentInstrument(PaymentInstrument paymentInstrument,
            Invoice invoice,
            bool hasManualConsumptionAdvance)
        {
            // By && and || precedence, an instrument qualifies when it is active and is either not
            // an advance, or is an advance with manual consumption enabled and a positive
            // RemainingBalance. Any instrument already on the invoice qualifies regardless. For
            // example, an active advance with RemainingBalance 0 qualifies only if the invoice
            // uses it.
            return paymentInstrument.GetIsActive() && (paymentInstrument.InstrumentType != PaymentInstrumentType.Advance || 
                                                       (hasManualConsumptionAdvance && paymentInstrument.RemainingBalance > 0)) ||
                   (invoice != null && paymentInstrument.Id == invoice.PaymentInstrument_Id);
        }

        private PaymentInstrument GetPaymentInstrument(Guid id)
        {
            return localDb.GetPaymentInstrument(id);
        }

        public PaymentInstrument GetDefaultOrEmptyPaymentInstrument(bool? isInvoiceToReimburse)
        {
            // A null default falls back to the Guid.Empty placeholder, so callers never get null.
            return (PaymentInstrument)GetDefaultValueOf("PaymentInstrument", isInvoiceToReimburse) ?? GetEmptyPaymentInstrument();
        }

        public PaymentInstrument GetDefaultPaymentInstrument(IEnumerable<PaymentInstrument> paymentInstruments, string countryCode, bool? isInvoiceToReimburse)
        {
            // For countryCode "TN", compared without case, only active cash instruments are
            // candidates. Every other code, and blank or null, uses active card instruments.
            if (!string.IsNullOrWhiteSpace(countryCode) &&
                countryCode.Equals("TN", StringComparison.OrdinalIgnoreCase))
            {
                paymentInstruments = paymentInstruments.Where(p => p.GetIsActive() &&
                    p.InstrumentType.Equals(PaymentInstrumentType.Cash));

                return GetDefaultFiltredPaymentsInstrument(paymentInstruments, isInvoiceToReimburse);
            }
            paymentInstruments = paymentInstruments.Where(p => p.GetIsActive() &&
                    p.InstrumentType.Equals(PaymentInstrumentType.Card));

            return GetDefaultFiltredPaymentsInstrument(paymentInstruments, isInvoiceToReimburse);
                }

        public PaymentInstrument GetDefaultFiltredPaymentsInstrument(IEnumerable<PaymentInstrument> paymentInstruments, bool? isInvoiceToReimburse)
        {
            // A null isInvoiceToReimburse is handled like true. Only an explicit false, or a
            // company without reimbursable support, widens the choice to professional or personal
            // defaults.
            if (
                    !User.CompanyConfigurationSettings.HasReimbursable() ||
                         isInvoiceToReimburse == false
               )
            {
                return GetDefaultProfessionalOrPersonalPaymentInstrument(paymentInstruments);
            }
            return GetDefaultPersonalPaymentInstrument(paymentInstruments);
        }
        

        public PaymentInstrument GetEmptyPaymentInstrument()
        {
            return new PaymentInstrument()
            {
                Id = Guid.Empty,
                Name = Localization.GetLocalizedString("invoice.form.noPaymentInstrument")
            };
        }

        private PaymentInstrument GetDefaultProfessionalOrPersonalPaymentInstrument(
            IEnumerable<PaymentInstrument> paymentInstruments)
        {
            var defaultProfessionalPaymentInstrumentId = GetDefaultProfessionalPaymentInstrumentId();
            var defaultPersonalPaymentInstrumentId = GetDefaultPersonalPaymentInstrumentId();

            // DistinctBy on Id comes before ToDictionary because duplicate keys would make
            // ToDictionary throw ArgumentException.
            var paymentInstrumentsDict = DeprecatedExtensions.DistinctBy(paymentInstruments, p => p.Id)?.ToDictionary(p => p.Id);

            return InvoicesHelpersExtenstions.GetDefaultProfessionalOrPersonalPaymentInstrument(
                defaultProfessionalPaymentInstrumentId,
                defaultPersonalPaymentInstrumentId,
                paymentInstrumentsDict);
        }

        private PaymentInstrument GetDefaultPersonalPaymentInstrument(IEnumerable<PaymentInstrument> paymentInstruments)
        {
            var defaultPersonalPaymentInstrumentId = GetDefaultPersonalPaymentInstrumentId();

            var paymentInstrumentsDict = DeprecatedExtensions.DistinctBy(paymentInstruments, p => p.Id)?.ToDictionary(p => p.Id);

            return InvoicesHelpersExtenstions.GetDefaultPersonalPaymentInstrument(defaultPersonalPaymentInstrumentId, paymentInstrumentsDict);
        }

        public static MealDetails GetDefaultMeal(List<MealDetails> mealDetailsList)
        {
            // Picks the first entry that is either a simpleFR professional meal or a fullFR
            // individual meal. The result is null when neither is in the list.
            return mealDetailsList.FirstOrDefault(p =>
                ((p.GetVersionMealDetails() == "simpleFR") &&
                 (p.MealPurpose == Purpose.Professional)) ||
                ((p.GetVersionMealDetails() == "fullFR") &&
                 (p.MealPurposeFull == PurposeFull.IndividualMeal)));
        }

        public static string GetFormattedTransactionsValue(decimal value, decimal? valueInCurrency, string transactionCurrency)
        {
            string formattedValue = string.Empty;
            // Returns an empty string when there is no current view model or user, the user has no
            // currency, or the transaction currency is empty.
            if (Current != null && Current.User != null && !string.IsNullOrEmpty(Current.User.Currency) && !string.IsNullOrEmpty(transactionCurrency))
            {
                formattedValue = $"{ViewModelHelpers.TryProcessDecimalToString(Current, value, transactionCurrency)} {transactionCurrency}";
                // The converted amount is appended only when it is known and the currencies differ
                // ignoring case. For example, a EUR transaction for a USD user gives "<amount> EUR
                // (<converted> USD)".
                if (valueInCurrency.HasValue &&
                           !transactionCurrency.Equals(Current.User.Currency, StringComparison.OrdinalIgnoreCase))
                {
                    formattedValue =
                        $"{formattedValue} ({ViewModelHelpers.TryProcessDecimalToString(Current, valueInCurrency.Value, Current.User.Currency)} {Current.User.Currency})";
                }
            }

            return formattedValue;
        }

        public MealDetails GetDefaultMealDetails()
        {
            // The cast throws InvalidCastException if the stored default is not MealDetails. A
            // null default stays null.
            return (MealDetails)GetDefaultValueOf("Meal");
        }

        public MealTimeHelper GetDefaultMealTime()
        {
            // Returns null if Lunch is missing or PopulateMealDetailsList has not run yet.
            return MealTimeList.FirstOrDefault(p => p.MealTime == MealTime.Lunch);
        }

        public bool IsOnline()
        {
            return Device.GetIsNetworkConnectionAvailable(Device.ApplicationContext);
        }

        public async Task<List<ExtendedDelegatedUser>> SetDelegatedAccess()
        {
            // Fetches only while DelegatedAccesses is empty and the device is online. Because an
            // empty answer stores an empty list, later calls fetch again until some access is
            // found.
            if (User != null && this.DelegatedAccesses.IsNullOrEmpty() && this.IsOnline())
            {
                var delegatedAcceses = await this.GetDelegatedUsersWithPaging(User.UserToken);

                if (delegatedAcceses != null && !delegatedAcceses.List.IsNullOrEmpty())
                {
                    // Sorted by owner first name followed by last name as one string. The
                    // persisted flag and the menu refresh expose the result. The method's own task
                    // result is null.
                    DelegatedAccesses = delegatedAcceses.List.OrderBy(user => user.OwnerFirstName + user.OwnerLastName).ToList();
                    Device.SetSetting("HasDelegatedAccess", bool.TrueString);
                    RefreshSlidingMenu?.Invoke();
                }
                else
                {
                    DelegatedAccesses = new List<ExtendedDelegatedUser>();
                    Device.SetSetting("HasDelegatedAccess", bool.FalseString);
                }
            }

            return null;
        }

        public void PopulateMealDetailsList()
        {
            // Rebuilding the lists replaces any earlier instances, so existing references to the
            // old lists are not updated.
            MealDetailsSimpleList = new List<MealDetails>
            {
                new MealDetails(Purpose.Personnal,
                    Localization.GetLocalizedString("invoice.categoryResto.personnal.desc"),
                    "invoice.categoryResto.personnal"),
                new MealDetails(Purpose.Professional,
                    Localization.GetLocalizedString("invoice.categoryResto.professional.desc"),
                    "invoice.categoryResto.professional"),
                new MealDetails(Purpose.Travel,
                    Localization.GetLocalizedString("invoice.categoryResto.travel.desc"),
                    "invoice.categoryResto.travel")
            };

            MealDetailsFullList = new List<MealDetails>
            {
                new MealDetails(PurposeFull.ExternalInvitations,
                    Localization.GetLocalizedString("invoice.categoryResto.full.externalInvitations.desc"),
                    "invoice.categoryResto.full.externalInvitations"),
                new MealDetails(PurposeFull.InternalInvitations,
                    Localization.GetLocalizedString("invoice.categoryResto.full.internalInvitations.desc"),
                    "invoice.categoryResto.full.internalInvitations"),
                new MealDetails(PurposeFull.IndividualMeal,
                    Localization.GetLocalizedString("invoice.categoryResto.full.individualMeal.desc"),
                    "invoice.categoryResto.full.individualMeal")
            };

            MealTimeList = new List<MealTimeHelper>
            {
                new MealTimeHelper(MealTime.Lunch,
                    Localization.GetLocalizedString("invoice.form.mealDetails.lunch")),
                new MealTimeHelper(MealTime.Dinner,
                    Localization.GetLocalizedString("invoice.form.mealDetails.dinner")),
                new MealTimeHelper(MealTime.Other,
                    Localization.GetLocalizedString("invoice.categoryResto.full.other"))
            };

            // Must run after MealTimeList is rebuilt, because the new list never starts with
            // Breakfast.
            this.ReloadMealTime();
        }

        public void ReloadMealTime()
        {
            // Breakfast is kept as item 0 only in time-only meal mode. Calling this repeatedly
            // adds or removes it based on the mode and the current item 0. The list must not be empty.
            if (MealTimeList[0].MealTime != MealTime.Breakfast && this.IsTimeOnlyMealsDetails())
            {
                MealTimeList.Insert(0, new MealTimeHelper(MealTime.Breakfast,
                    Localization.GetLocalizedString("invoice.form.mealDetails.breakfast")));
            }
            else if (MealTimeList[0].MealTime == MealTime.Breakfast && !this.IsTimeOnlyMealsDetails())
            {
                MealTimeList.RemoveAt(0);
            }
        }

        public MealDetails GetMealDetails(Invoice invoice)
        {
            // A null invoice, or one without extra data, gets the configured default. Otherwise
            // the stored extra data is deserialized as MealDetails.
            return String.IsNullOrEmpty(invoice?.CategoryExtraDataStr) ? GetDefaultMealDetails() : invoice.GetCategoryExtraData<MealDetails>();
        }

        public List<Transaction> GetAssignableTransactions()
        {
            List<Transaction> assignableTransactions;
            // InvoiceTransactions is the lock object, so it must be non-null. Holding the lock
            // keeps the link list from changing while it is filtered.
            lock (InvoiceTransactions)
            {
                if (InvoiceTransactions.IsNullOrEmpty() ||
                    Transactions.IsNullOrEmpty())
                {
                    assignableTransactions = new List<Transaction>();
                }
                else
                {
                    var assignableInvoiceTransactions = InvoiceTransactions;
                    // When ExtendedInvoices is empty, every link counts. Otherwise only links to
                    // invoices that exist there and are not read-only are kept.
                    if (!ExtendedInvoices.IsNullOrEmpty())
                    {
                        assignableInvoiceTransactions = assignableInvoiceTransactions
                            .Where(it =>
                                ExtendedInvoices.Any(
                                    i => i.Id == it.Invoice_Id && !i.IsReadOnly)).ToList();
                    }

                    // A transaction is assignable when any remaining link points to it. The result
                    // is empty when there are no links or no transactions.
                    assignableTransactions = Transactions.Where(t => assignableInvoiceTransactions
                        .Any(it => t.Id == it.Transaction_Id)).ToList();
                }
            }
            return assignableTransactions;
        }
    }
}
