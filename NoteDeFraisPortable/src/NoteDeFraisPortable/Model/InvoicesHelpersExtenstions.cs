/*
 * Static helpers for invoice logic: unit and currency arithmetic, conversion of reimbursable
 * amounts, guest lists enriched from contacts, invoices built from transactions, exchange-rate
 * drift checks, reason-message localization, notifications derived from the invoice's
 * image-feature dictionary, default payment-instrument selection, and VAT validation. Several
 * helpers read shared state on ViewModel, such as the current instance, the payment OCR map and
 * currency digit counts. The image-feature checks all require a photo and a non-empty
 * ImageFeaturesStr before reading the dictionary from GetImageFeatures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Helpers;
using Bratera.Service.Common;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Helpers;
using Bratera.Foundations.Globalization;
using NoteDeFraisPortable.Archiving;

namespace NoteDeFraisPortable.Model
{
	public static class InvoicesHelpersExtenstions
	{
		/// <summary>
		/// Units default to 1, and the multiplier is guests + 1 only when the category has units,
		/// otherwise 1. For example, 2 units with 3 guests gives 2 × 4 = 8. A null category counts
		/// as having no units. A zero or negative product becomes 1 before Normalize.
		/// </summary>
		public static decimal GetFullUnits(ICategory category, decimal? invoiceUnits, int guestsCount)
		{
			var rawFullUnits = (invoiceUnits ?? 1) * ((category?.HasUnits() == true ? guestsCount : 0) + 1);
			var fullUnits = rawFullUnits > 0 ? rawFullUnits : 1;
			return fullUnits.Normalize();
		}

		public static decimal GetRoundedValueFromCurrency(decimal value, string currency, int minimumPrecision = 0)
			=> global::Bratera.Foundations.DotNetExtensions.CurrencyHelpers.GetRoundedValueFromCurrency(value, currency, minimumPrecision);

		/// <summary>
		/// Returns the smallest currency step rather than a count: 3 digits gives 0.001 and 2
		/// digits gives 0.01. Zero, one or any other digit count gives 0.
		/// </summary>
		public static decimal GetCurrencyDecimalPrecisionCount(this string currency)
		{
			switch (ViewModel.GetCurrencyDigitsCount(currency))
			{
				case 3:
					return .001m;
				case 2:
					return .01m;
				case 0:
					break;
				case 1:
					break;
			}

			return 0m;
		}

		/// <summary>
		/// Mileage and per-diem categories win over the invoice's use type. Anything that is not an
		/// Invoice use type returns null.
		/// </summary>
		public static ExpenseInFutureUseTypeEnum? GetInvoiceUseTypeAsExpenseInFutureUseTypeEnum(Invoice invoice, Category category)
		{
			if (category.IsMileage())
			{
				return ExpenseInFutureUseTypeEnum.Mileage;
			}
			else if (category.IsPerDiem())
			{
				return ExpenseInFutureUseTypeEnum.Perdiem;
			}
			else if (invoice.UseType == InvoiceUseType.Invoice)
			{
				return ExpenseInFutureUseTypeEnum.Invoice;
			}

			return default(ExpenseInFutureUseTypeEnum?);
		}

        /// <summary>
        /// Applies the share of the invoice being reimbursed to the local-currency value, then
        /// rounds for the given currency. For example, reimbursing 50 of 100 with a local value of
        /// 120 gives 0.5 × 120 = 60. Any null or zero input returns 0, which also avoids dividing
        /// by zero.
        /// </summary>
        public static decimal ComputeValueToReimburseInLocalCurrency(decimal? valueToReimburseInCurrency, decimal? invoiceValueInCurrencyDecimal, decimal? valueInlocalCurrencyDecimal, string currency)
		{
            if(valueToReimburseInCurrency != null &&
               valueToReimburseInCurrency != 0 &&
               invoiceValueInCurrencyDecimal != null &&
               invoiceValueInCurrencyDecimal != 0 &&
               valueInlocalCurrencyDecimal != null &&
               valueInlocalCurrencyDecimal != 0
               )
            {
                decimal? ratioToReimburse = valueToReimburseInCurrency / invoiceValueInCurrencyDecimal;
                var value = ratioToReimburse * valueInlocalCurrencyDecimal;
				return value != null ? InvoicesHelpersExtenstions.GetRoundedValueFromCurrency(value.Value, currency) : 0;
			}

			return 0;
        }

        public static List<Guest> GetGuestsFromCoworkersStr(string coworkersStr, bool orderByName, bool doUpdateNames)
        {
			return GetGuestsFromCoworkersList(orderByName, doUpdateNames, (coworkersStr).FromSerializedString<List<Guest>>());
        }

		/// <summary>
		/// Looks up the invoice id in the shared ViewModel.InvoicesInPaymentOcr map. The out state
		/// is default when the id is absent.
		/// </summary>
		public static bool IsInvoiceInPaymentOcr(this Guid invoiceId, out PaymentOcrReceiptState paymentOcrReceiptState)
		{
			return ViewModel.InvoicesInPaymentOcr.TryGetValue(invoiceId, out paymentOcrReceiptState);
		}

		/// <summary>
		/// Mutates the given list by removing null guests in place. When names are updated, the
		/// contacts are fetched once and each matched guest gets the contact's full name and mail.
		/// Unmatched guests are left as they are. A null list is returned as null. Ordering by name
		/// returns a new list, otherwise the same instance is returned.
		/// </summary>
		public static List<Guest> GetGuestsFromCoworkersList(bool orderByName, bool doUpdateNames, List<Guest> coworkers)
		{
			if (coworkers == null)
			{
				return coworkers;
			}

			coworkers.RemoveAll(c => c == null);

			if (doUpdateNames)
			{
				// Distinct ids keep the contact query to one call. The query is skipped entirely
				// when no guest has an id.
				var allContactsIds = coworkers.Where(c => c.Id != null).Select(c => c.Id.Value).Distinct().ToList();

				List<Contact> contacts = null;

				if (allContactsIds.Count > 0)
				{
					contacts = ViewModel.Current.GetContacts(allContactsIds);
				}

				foreach (var coworker in coworkers)
				{
					var contactWithId = coworker.Id != null && contacts != null ? contacts.FirstOrDefault(c => c.Id == coworker.Id.Value) : null;

					if (contactWithId != null)
					{
						coworker.FullName = GetContactFullName(contactWithId);
						coworker.Mail = contactWithId.Mail;
					}
				}
			}

			return orderByName ? coworkers.OrderBy(c => c.FullName).ToList() : coworkers;
		}

		/// <summary>
		/// A null contact gives an empty string, while a contact flagged DirtyOptimizeForSync gives
		/// null. A missing first or last name falls back to a name built from the mail. Otherwise
		/// the two names are joined and trimmed, so "Ann" and "" give "Ann".
		/// </summary>
		public static string GetContactFullName(this Contact contact)
		{
			if (contact != null)
			{
				if(contact.DirtyOptimizeForSync)
				{
					return null;
				}
				if (contact.FirstName == null || contact.LastName == null)
				{
					return UserAndLogin.GetFullNameFromEmail(contact.Mail);
				}
				return (contact.FirstName + " " + contact.LastName).Trim();
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Creates a new invoice based on a transaction and its original invoice.
		/// </summary>
		public static Invoice CreateInvoiceFromTransaction(Transaction transaction, Invoice originalInvoice, string userCurrency, bool shouldAssignTransactionPaymentInstrument)
		{
			// The use type falls back to Invoice. Amounts, date, name and merchant come from the
			// transaction, while mission, category and project are copied from the original
			// invoice.
			var invoice = new Invoice(originalInvoice.UseType ?? InvoiceUseType.Invoice)
			{
				Value = transaction.Value,
				ValueInCurrency = transaction.ValueInCardCurrency
			};
			invoice.SetDateInvoice(transaction.TransactionDate, false);
			invoice.Name = transaction.Label;
			invoice.MerchantName = transaction.MerchantName;
			invoice.MerchantCountry = transaction.MerchantCountry;
			invoice.ValueInLocalCurrency = transaction.ValueInLocalCurrency;
			// A blank transaction currency falls back to the user's currency.
			invoice.Currency = !string.IsNullOrWhiteSpace(transaction.Currency) ? transaction.Currency : userCurrency;
			invoice.Mission_Id = originalInvoice.Mission_Id;
			invoice.State = InvoiceState.Ready;
			invoice.Category_Id = originalInvoice.Category_Id;
			invoice.Project_Id = originalInvoice.Project_Id;
			invoice.Source = InvoiceSource.Transaction;

			if (shouldAssignTransactionPaymentInstrument)
			{
				invoice.PaymentInstrument_Id = transaction.PaymentInstrument_Id;
			}
			return invoice;
		}

		public static DropDownUseType GetProjectUseTypeFromInvoiceUseType(InvoiceUseType? invoiceUseType)
		{
			// A null or unlisted use type maps to Invoice.
			switch (invoiceUseType)
			{
				case InvoiceUseType.Advance:
					return DropDownUseType.Advance;
				case InvoiceUseType.Purchase:
					return DropDownUseType.Purchase;
				case InvoiceUseType.Subscription:
					return DropDownUseType.Subscription;
				default:
					return DropDownUseType.Invoice;
			}
		}

		/// <summary>
		/// The baseline prefers the initial rate over the invoice default, and with neither the
		/// result is NoDefaultValue. A change counts only when the absolute difference exceeds
		/// 0.001 and the relative change exceeds 2%. For example, with a default of 1.10, a new
		/// rate of 1.13 gives 2.73% (Up) and 1.12 gives 1.82% (Same).
		/// </summary>
		public static ExchangeRateComparisonResult CompareExchangeRateToDefault(decimal? invoiceDefaultExchangeRate, decimal? initialExchangeRate, decimal newExchangeRate)
		{
			decimal defaultExchangeRateValue;

			if (initialExchangeRate != null)
			{
				defaultExchangeRateValue = initialExchangeRate.Value;
			}
			else if (invoiceDefaultExchangeRate != null)
			{
				defaultExchangeRateValue = invoiceDefaultExchangeRate.Value;
			}
			else
			{
				return ExchangeRateComparisonResult.NoDefaultValue;
			}

			decimal difference = Math.Abs(newExchangeRate - defaultExchangeRateValue);

			bool changeExchangeRateMoreThanPointOnePercentage = difference > 0.001m && (difference / defaultExchangeRateValue * 100) > 2m;

			if (changeExchangeRateMoreThanPointOnePercentage)
			{
				return newExchangeRate > defaultExchangeRateValue ? ExchangeRateComparisonResult.Up : ExchangeRateComparisonResult.Down;
			}
			return ExchangeRateComparisonResult.Same;
		}

		/// <summary>
		/// A message containing "ReasonMessagekey" is treated as a serialized dictionary. Its key,
		/// plus the optional "ReasonMessageParam", is localized for the given context. In every
		/// other case, including when deserialization or lookup throws, the raw message is returned
		/// unchanged.
		/// </summary>
		public static string GetReasonMessage(LocContext locContext, string reasonMessage)
		{
			try
			{
				// The substring test is a cheap filter so that plain text is never deserialized.
				if (!string.IsNullOrEmpty(reasonMessage) && reasonMessage.Contains("ReasonMessagekey"))
				{
					var notificationReasonDict = reasonMessage.FromSerializedString<Dictionary<string, string>>();
					if (notificationReasonDict.IsNullOrEmpty() == false && notificationReasonDict.TryGetValue("ReasonMessagekey", out var notificationReasonMessageKey))
					{

						var hasParam = notificationReasonDict.TryGetValue("ReasonMessageParam", out var notificationReasonMessageParam);
						if (hasParam)
							return LocalizationManager.GetLocalizationManager(locContext).GetLocalizedString(notificationReasonMessageKey, notificationReasonMessageParam);
						else
							return LocalizationManager.GetLocalizationManager(locContext).GetLocalizedString(notificationReasonMessageKey);
					}
				}
				return reasonMessage;

			}
			catch (Exception)
			{
				return reasonMessage;
			}
		}

		/// <summary>
		/// Messages are added in a fixed order: the forged-image error (when errors are requested),
		/// then the bad-quality and not-invoice warnings (when warnings are requested), then the
		/// OCR mismatch warning.
		/// </summary>
		public static List<NotificationMessage> GetInvoiceImageFeaturesInfo(this Invoice invoice, Func<string, string> getLocalizedString, bool shouldGetWarning, bool shouldGetError)
		{
			var notificationMessages = new List<NotificationMessage>();

			if (shouldGetError)
			{
				var hasForgedImage = HasImageFeaturesIssueWithinImage(invoice, "isForgedImage");

				if(hasForgedImage)
					notificationMessages.Add(GetNotificationMessageForForgedImage(getLocalizedString));
			}

			if (shouldGetWarning)
			{
				var hasBadQualityImage = HasImageFeaturesIssueWithinImage(invoice, "isImageQualityBad");
				var hasNotInvoiceImage = HasImageFeaturesIssueWithinImage(invoice, "isNotInvoice");
				if (hasBadQualityImage)
					notificationMessages.Add(GetNotificationMessageForBadQualityImage(getLocalizedString));

				if(hasNotInvoiceImage)
					notificationMessages.Add(GetNotificationMessageForNotInvoice(getLocalizedString));
			}

			// The OCR mismatch check runs regardless of the warning and error flags.
			var mismatchedOcrValues = HaveMismatchedOcrValues(invoice);
			if(mismatchedOcrValues)
				notificationMessages.Add(GetNotificationMessageForMismatchedOcrValues(getLocalizedString));

			return notificationMessages;
		}

		static NotificationMessage GetNotificationMessageForBadQualityImage(Func<string, string> getLocalizedString)
		{
			return new NotificationMessage(getLocalizedString.Invoke("invoice.message.badInvoiceQuality.title"),
																	getLocalizedString.Invoke("invoice.message.badInvoiceQuality.description"), 
																	getLocalizedString.Invoke("invoice.message.badInvoiceQuality.suggestion"),
																	NotificationType.Warning);
		}
		
		/// <summary>
		/// The forged-image error carries no suggestion text, only a title and a description.
		/// </summary>
		static NotificationMessage GetNotificationMessageForForgedImage(Func<string, string> getLocalizedString)
		{
			return new NotificationMessage(getLocalizedString.Invoke("invoice.message.forgeryWithinImage.title"),
																	getLocalizedString.Invoke("invoice.message.forgeryWithinImage.description"),
																	string.Empty,
																	NotificationType.Error);
		}

		static NotificationMessage GetNotificationMessageForNotInvoice(Func<string, string> getLocalizedString)
		{
			return new NotificationMessage(getLocalizedString.Invoke("invoice.message.notInvoice.title"),
																	getLocalizedString.Invoke("invoice.message.notInvoice.description"),
																	getLocalizedString.Invoke("invoice.message.notInvoice.suggestion"),
																	NotificationType.Warning);
		}
        
        public static NotificationMessage GetNotificationMessageForMismatchedOcrValues(Func<string, string> getLocalizedString)
		{
			return new NotificationMessage(getLocalizedString.Invoke("invoice.message.mismatchOcrValues.title"),
																	getLocalizedString.Invoke("invoice.message.mismatchOcrValues.description"),
																	getLocalizedString.Invoke("invoice.message.mismatchOcrValues.suggestion"),
																	NotificationType.Warning);
		}

		/// <summary>
		/// True only when the invoice has a photo, non-empty features, the named key is present,
		/// and its value parses as boolean true. bool.TryParse accepts "true" in any letter case.
		/// </summary>
		static bool HasImageFeaturesIssueWithinImage(Invoice invoice, string imageFeaturesIssue)
		{
			return !invoice.ImageFeaturesStr.IsNullOrEmpty()
				&& invoice.HasPhoto
				&& invoice.GetImageFeatures().TryGetValue(imageFeaturesIssue, out var isImageFeaturesIssue)
				&& bool.TryParse(isImageFeaturesIssue, out var isForgedImage)
				&& isForgedImage.Equals(true);
		}

		/// <summary>
		/// The first mismatch found returns true. Value is compared after Convert.ToDecimal,
		/// currency by exact case-sensitive string equality, and dates differ when they are at
		/// least one whole day apart. The conversions use the current culture and are not wrapped
		/// in a try block.
		/// </summary>
		public static bool HaveMismatchedOcrValues(this Invoice invoice)
		{
			if (invoice != null && invoice.HasPhoto && !invoice.ImageFeaturesStr.IsNullOrEmpty())
			{
				var imageFeaturesDictionary = invoice.GetImageFeatures();
				if (imageFeaturesDictionary.TryGetValue("Ocr_Value", out var ocrMealValue)
					&& invoice.Value != Convert.ToDecimal(ocrMealValue))
					return true;
				if (imageFeaturesDictionary.TryGetValue("Ocr_Currency", out var ocrMealCurrency)
					&& invoice.Currency != ocrMealCurrency)
					return true;
				// For example, an invoice at 10:00 and an OCR date at 09:00 the next day are 23
				// hours apart, or 0.96 days, which is not a mismatch.
				if (imageFeaturesDictionary.TryGetValue("Ocr_Date", out var ocrMealDate)
					&& Math.Abs((Convert.ToDateTime((object)invoice.DateInvoice) - Convert.ToDateTime(ocrMealDate)).TotalDays) >= 1)
					return true;
			}
			return false;
		}

		/// <summary>
		/// A null invoice or an empty list gives (null, false). Any error-level entry gives Error,
		/// and any other non-empty list gives Warning, both visible.
		/// </summary>
		public static Tuple<NotificationType?, bool> GetImageFeaturesInfoNotificationTypeAndVisibility(Invoice invoice)
		{
			var imageFeatureInfo = invoice?.GetImageFeaturesInfo();

			if (!imageFeatureInfo.IsNullOrEmpty())
			{
				if (imageFeatureInfo.Any(i => i.NotificationType == NotificationType.Error))
				{
					return new Tuple<NotificationType?, bool>(NotificationType.Error, true);
				}
				return new Tuple<NotificationType?, bool>(NotificationType.Warning, true);
			}
			return new Tuple<NotificationType?, bool>(null, false);
		}

		/// <summary>
		/// A configured professional id that parses as a Guid and exists in the dictionary wins,
		/// whatever its account type. With no professional instruments, the personal selection is
		/// used instead. Exactly one professional instrument is returned, while two or more give
		/// null so that no choice is made automatically.
		/// </summary>
		public static PaymentInstrument GetDefaultProfessionalOrPersonalPaymentInstrument(string defaultUserProfessionalPaymentInstrumentId, string defaultUserPersonalPaymentInstrumentId, Dictionary<Guid, PaymentInstrument> paymentInstruments)
		{
			if (!string.IsNullOrWhiteSpace(defaultUserProfessionalPaymentInstrumentId) && Guid.TryParse(defaultUserProfessionalPaymentInstrumentId, out Guid defaultPaymentInstrumentId))
			{
				if (!paymentInstruments.IsNullOrEmpty() && paymentInstruments.TryGetValue(defaultPaymentInstrumentId, out var paymentInstrument))
				{
					return paymentInstrument;
				}
			}

			var professionalPaymentInstruments = paymentInstruments?.Values.Where(p => p.AccountType == PaymentInstrumentAccountType.Professional);

			if (professionalPaymentInstruments.IsNullOrEmpty())
			{
				return GetDefaultPersonalPaymentInstrument(defaultUserPersonalPaymentInstrumentId, paymentInstruments);
			}
			else if (professionalPaymentInstruments.Count() == 1)
			{
				return professionalPaymentInstruments.FirstOrDefault();
			}
			else
			{
				return null;
			}
		}

		public static PaymentInstrument GetDefaultPersonalPaymentInstrument(string defaultUserPersonalPaymentInstrumentId, Dictionary<Guid, PaymentInstrument> paymentInstruments)
		{
			if (!string.IsNullOrWhiteSpace(defaultUserPersonalPaymentInstrumentId) && Guid.TryParse(defaultUserPersonalPaymentInstrumentId, out Guid defaultPaymentInstrumentId))
			{
				if (!paymentInstruments.IsNullOrEmpty() && paymentInstruments.TryGetValue(defaultPaymentInstrumentId, out var paymentInstrument))
				{
					return paymentInstrument;
				}
			}

			// Instruments with a null account type count as personal.
			var personalPaymentInstruments = paymentInstruments?.Values.Where(p => p.AccountType == PaymentInstrumentAccountType.Personal || p.AccountType == null);

			// Zero or one personal instrument gives that one. Two or more give null.
			if (personalPaymentInstruments.IsNullOrEmpty() || personalPaymentInstruments.Count() < 2)
			{
				// With no personal instrument, the first instrument of any type in the dictionary
				// is used, which may be a professional one.
				var defaultPersonalPaymentInstrument = personalPaymentInstruments?.FirstOrDefault() ?? paymentInstruments?.Values.FirstOrDefault();
				return defaultPersonalPaymentInstrument;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The checks run in order and the first hit wins. First, an invalid rate is a Failure when
		/// the company setting blocks saving. Next, VAT totals that are incoherent with the total
		/// are a Failure. Then an invalid rate is a Warning, and unknown coherence is a Warning. A
		/// null result means valid. overrideUtcNow replaces the current UTC time in the rate check.
		/// </summary>
		public static ValidationResult ValidateVat(DateTime? dateInvoice, string currencySymbol, string merchantCountryCode, string merchantCity, VAT vat, DateTime? overrideUtcNow, decimal valDecimal, Dictionary<string, string> companySettings)
		{
			var shouldBlockSaveInvoiceWithInvalidVATRate =
				SettingsHelpers.HasSetting(companySettings, "ShouldBlockSaveInvoiceWithInvalidVATRate", false);

			var isVALIDVATRate = Bratera.Helpers.Helpers.IsValidVATRate(merchantCountryCode, vat, dateInvoice, overrideUtcNow ?? DateTime.UtcNow, merchantCity);

			if (shouldBlockSaveInvoiceWithInvalidVATRate  && !isVALIDVATRate)
			{
				return new ValidationResult(ValidationResultState.Failure, "exception.invoice.warningTvaForCountry", true);
			}

			// Tips are removed before the coherence test, so a total of 110 with 10 in tips is
			// checked as 100.
			decimal tips = vat?.Tips ?? 0m;
			var isVATvaluesCoherent = vat?.IsCompatibleWithTTCValue(valDecimal - tips, currencySymbol, merchantCountryCode);

			if (isVATvaluesCoherent == false)
			{
				return new ValidationResult(ValidationResultState.Failure, "exception.invoice.tva", true);
			}
			else if (!isVALIDVATRate)
			{
				return new ValidationResult(ValidationResultState.Warning, "exception.invoice.warningTvaForCountry", true);
			}
			else if (!isVATvaluesCoherent.HasValue)
			{
				return new ValidationResult(ValidationResultState.Warning, "exception.invoice.warningTva", true);
			}
			return null;
		}

		/// <summary>
		/// True when the text deserializes to per-diem expenses with a daily list. A null string or
		/// a deserialization exception gives false.
		/// </summary>
		public static bool IsPerdiem(this string categoryExtraDataStr)
        {
            try
            {
                var perDiemExpenses = categoryExtraDataStr?.FromSerializedString<PerDiem.PerDiemExpenses>();

                return perDiemExpenses?.PerDiemDailyExpensesList != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

		/// <summary>
		/// Stored taxable amounts are used only when the company setting shows them and the VAT has
		/// no taxable-amount issues.
		/// </summary>
		public static bool ShouldUseStoredTaxableAmounts(this VAT vat, Dictionary<string, string> companySettings) =>
			SettingsHelpers.ShowVatTaxableAmounts(companySettings) && !InvoiceTaxableAmountsHaveIssues(vat);

		/// <summary>
		/// A VAT with rates has issues when its taxable amounts are missing, empty or contain null,
		/// or when a zero amount sits against a non-zero VAT value. A null VAT or one without rates
		/// has none.
		/// </summary>
		public static bool InvoiceTaxableAmountsHaveIssues(this VAT invoiceVat)
		{
			if(invoiceVat != null && !invoiceVat.Rates.IsNullOrEmpty())
			{
				if(!invoiceVat.TaxableAmounts.IsNullOrEmpty() && !invoiceVat.TaxableAmounts.Contains(null))
				{
					return HasZeroTaxableAmountWithNonZeroVatValue(invoiceVat);
				}

				return true;
			}

			return false;
		}

		static bool HasZeroTaxableAmountWithNonZeroVatValue(VAT invoiceVat)
		{
			// Only the first zero taxable amount is checked, and Values is read at the same index.
			// For example, amounts [0, 50] with values [2, 5] gives index 0, value 2, and
			// therefore true.
			var indexOfZeroTaxableAmount = invoiceVat.TaxableAmounts.IndexOf(0m);

			return indexOfZeroTaxableAmount > -1 && invoiceVat.Values[indexOfZeroTaxableAmount] != 0;
		}
	}
}
