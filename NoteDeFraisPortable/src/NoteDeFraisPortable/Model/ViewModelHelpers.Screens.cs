using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Service.Common;
using Microsoft.AppCenter.Crashes;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model.DB;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// What the Android screens ask the shared code about their forms, dialogs and reports.
    /// </summary>
    public static partial class ViewModelHelpers
    {
        /// <summary>
        /// The exception request of a stored receipt is read again from its values, unless a
        /// validator has already decided on the receipt.
        /// </summary>
        public static bool ShouldExceptionAskedBeComputed(bool exceptionRequestAutoAsked, InvoiceState invoiceState)
        {
            return exceptionRequestAutoAsked
                && invoiceState != InvoiceState.Validated
                && invoiceState != InvoiceState.ValidatedByAccountant
                && invoiceState != InvoiceState.Invoiced;
        }

        /// <summary>
        /// An expense paid with an advance is computed by the server, so it can't be saved
        /// offline: the error to show, or null when saving may go on.
        /// </summary>
        public static ValidationResult ProhibitOfflineInvoiceAddingOrUpdatingIfNeeded(bool isAdvancePaymentInstrument)
        {
            if (isAdvancePaymentInstrument && ViewModel.Current?.IsOnline() == false)
                return new ValidationResult(ValidationResultState.Error, "exception.invoice.errorTitle", "exception.form.internetError");

            return null;
        }

        /// <summary>
        /// A meal category with a meal kind set.
        /// </summary>
        public static bool IsCategoryMealDifferentFromNone(IViewModel model, Category category)
        {
            return category != null && category.IsMeal() && category.MealCategory.HasValue;
        }

        /// <summary>
        /// The session's logs, sent along with an error report.
        /// </summary>
        public static ErrorAttachmentLog[] GetErrorAttachmentsFromLogs()
        {
            return new[] { ErrorAttachmentLog.AttachmentWithBinary(Logger.GetLogsAsBytes(), "logs.txt", "text/plain") };
        }

        /// <summary>
        /// The "do not ask me again" dialog of a message: the setting that keeps the user's
        /// choice is named after the message, and so is the text shown.
        /// </summary>
        public static Dictionary<string, string> GetDoNotAskMeAgainDialogProperties(string messageKey)
        {
            if (string.IsNullOrWhiteSpace(messageKey))
                return null;

            return new Dictionary<string, string>
            {
                { "settingkey", messageKey },
                { "dialogTextBody", ViewModel.Current?.Localization?.GetLocalizedString(messageKey) ?? messageKey }
            };
        }

        /// <summary>
        /// Gives the logs an install id when they have none yet.
        /// </summary>
        public static void SetMobileInstallId()
        {
            if (string.IsNullOrWhiteSpace(Logger.GetMobileInstallId()))
                Logger.SetMobileInstallId(Guid.NewGuid().ToString());
        }

        /// <summary>
        /// A new, unique name for a file the user attaches.
        /// </summary>
        public static string GetAttachedFileName()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// The names of the receipt's tags, one a line.
        /// </summary>
        public static string GetTagsListStr(this ExtendedInvoice invoice)
        {
            return string.Join(Environment.NewLine, invoice?.Tags?.Select(tag => tag.Name) ?? Enumerable.Empty<string>());
        }

        public static bool ShouldShowMileageCompensationMessage(MileageMobileHelpers mileage)
        {
            return mileage != null && mileage.IsCompensated;
        }

        /// <summary>
        /// A credit mileage expense adjusts the values of an earlier one.
        /// </summary>
        public static bool ShouldShowAdjustingMileageValuesMessage(Invoice invoice)
        {
            return invoice != null && invoice.GetIsCredit();
        }

        /// <summary>
        /// "Add" while nothing is attached, the count of attached files after that.
        /// </summary>
        public static string GetButtonAddAttachedFilesText(int attachedFilesCount)
        {
            return attachedFilesCount == 0
                ? ViewModel.Current.Localization.GetLocalizedString("attached.button.title")
                : ViewModel.Current.Localization.GetLocalizedString("attachedFile.count", attachedFilesCount);
        }

        /// <summary>
        /// The short date in the user's culture.
        /// </summary>
        public static string ToLocalizedShortDateString(this DateTime date)
        {
            return ToLocalizedShortDateString(date, ViewModel.Current?.User?.GetCulture());
        }
    }
}
