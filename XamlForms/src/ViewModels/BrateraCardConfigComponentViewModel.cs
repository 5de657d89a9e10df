using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.Payment;
using XamlForms.Models;

namespace XamlForms.ViewModels
{
    /// <summary>
    /// The spending rules of a card shown by BrateraCardConfigComponent: allowed days, hours and
    /// categories, read from the payment configuration once the card is loaded.
    /// </summary>
    public class BrateraCardConfigComponentViewModel : BindableModel
    {
        private readonly IViewModel viewModel;
        private readonly Lazy<PaymentConfigs> paymentConfigs;

        public BrateraCardConfigComponentViewModel(IViewModel viewModel, Lazy<PaymentConfigs> paymentConfigs)
        {
            this.viewModel = viewModel;
            this.paymentConfigs = paymentConfigs;
            AllowedParamsLabel = viewModel.Localization.GetLocalizedString("brateraCard.config.allowedParams");
            AllowedDaysLabel = viewModel.Localization.GetLocalizedString("brateraCard.config.allowedDays");
            AllowedHoursLabel = viewModel.Localization.GetLocalizedString("brateraCard.config.allowedHours");
            AllowedCategoriesLabel = viewModel.Localization.GetLocalizedString("brateraCard.config.allowedCategories");
            AllCategoriesLabel = viewModel.Localization.GetLocalizedString("brateraCard.config.allCategories");
        }

        public string AllowedParamsLabel { get; }

        public string AllowedDaysLabel { get; }

        public string AllowedHoursLabel { get; }

        public string AllowedCategoriesLabel { get; }

        public string AllCategoriesLabel { get; }

        /// <summary>
        /// Names of the allowed week days, e.g. "Monday, Tuesday"; empty when none is set.
        /// </summary>
        public string AllowedDays { get; private set; }

        /// <summary>
        /// Allowed spending time range, e.g. "08:00 - 19:00"; empty when none is set.
        /// </summary>
        public string AllowedHours { get; private set; }

        public List<CategoryUIModel> AllowedCategories { get; private set; }

        /// <summary>
        /// True when the card sets no category, so every category is allowed.
        /// </summary>
        public bool IsAllCategoriesSelected { get; private set; }

        /// <summary>
        /// Reads the payment configuration of the loaded card.
        /// </summary>
        public void NotifyPaymentConfigLoaded()
        {
            var configs = paymentConfigs.Value;
            var dayNames = CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
            var days = new[]
            {
                (DaysOfWeeks.Monday, DayOfWeek.Monday), (DaysOfWeeks.Tuesday, DayOfWeek.Tuesday), (DaysOfWeeks.Wednesday, DayOfWeek.Wednesday),
                (DaysOfWeeks.Thursday, DayOfWeek.Thursday), (DaysOfWeeks.Friday, DayOfWeek.Friday), (DaysOfWeeks.Saturday, DayOfWeek.Saturday),
                (DaysOfWeeks.Sunday, DayOfWeek.Sunday)
            };
            AllowedDays = configs?.AllowedDays == null ? string.Empty
                : string.Join(", ", days.Where(d => configs.AllowedDays.Value.HasFlag(d.Item1)).Select(d => dayNames[(int)d.Item2]));
            AllowedHours = configs?.SpendingStartTime == null || configs.SpendingEndTime == null ? string.Empty
                : $"{configs.SpendingStartTime.Value:hh\\:mm} - {configs.SpendingEndTime.Value:hh\\:mm}";

            var categoriesIds = configs.GetCategoriesIds();
            IsAllCategoriesSelected = categoriesIds.Count == 0;
            AllowedCategories = viewModel.Categories?.Where(c => categoriesIds.Contains(c.Id)).Select(c => new CategoryUIModel(c)).ToList() ?? new List<CategoryUIModel>();

            RaisePropertyChanged(nameof(AllowedDays));
            RaisePropertyChanged(nameof(AllowedHours));
            RaisePropertyChanged(nameof(AllowedCategories));
            RaisePropertyChanged(nameof(IsAllCategoriesSelected));
        }
    }
}
