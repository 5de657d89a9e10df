/*
 * Adds owner details to an invoice model, plus two checks on exportable elements. An instance is
 * filled either by copying members from another invoice shape through ReflectionHelpers, or by a
 * base constructor followed by SetOwnerData, which copies a UserAndLogin into the Owner* fields.
 * GetOwner later rebuilds an owner and overwrites mail, alias, currency, vendor and external type
 * with the values stored on the invoice. GetExtraDataByName reads category extra data, either
 * through the category's own key lookup or by parsing its serialized two-level dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
	public static class ExtendedInvoiceExtensions
	{
		/// <summary>
		/// Gets a value indicating whether this instance has a pro payment instrument.
		/// </summary>
		/// <value><c>true</c> if this instance has a pro payment instrument; otherwise, <c>false</c>.</value>
		public static bool HasProPaymentInstrument(this IExportableElement invoice)
		{
			// The null checks short-circuit, so a missing invoice or payment instrument yields
			// false instead of throwing.
			return invoice != null && invoice.PaymentInstrument != null && invoice.PaymentInstrument.IsProPayment;
		}

		/// <summary>
		/// Determines whether this instance has external guests.
		/// </summary>
		/// <returns><c>true</c> if this instance has external guests; otherwise, <c>false</c>.</returns>
		public static bool HasExternalGuests(this IExportableElement invoice)
		{
			// A null invoice leaves guests null, and IsNullOrEmpty covers that case.
			var guests = invoice?.GetGuests(true, false);
			// A guest whose IsCoworker is null counts as neither kind; only an explicit false
			// marks an external guest.
			return !guests.IsNullOrEmpty() && guests.Any(i => i.IsCoworker.HasValue && !i.IsCoworker.Value);
		}
	}

	/// <summary>
	/// Extension on <see cref="ExtendedInvoice"/> to save user fullname
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class ExtendedInvoiceWithUserDetails : ExtendedInvoice
	{

		public ExtendedInvoiceWithUserDetails()
		{
			// Only this constructor sets IsAllowedToUse here; the copying constructors leave it to
			// whatever the copy carries over.
			IsAllowedToUse = true;
		}

		public ExtendedInvoiceWithUserDetails(IInvoiceBaseWithoutRawData invoice)
		{
			// Owner fields on this type are filled only if the reflection copy carries them over,
			// because SetOwnerData is not called here.
			ReflectionHelpers.MemberwiseUpdateUsing(this, invoice, null);
		}

		public ExtendedInvoiceWithUserDetails(Invoice invoice)
		{
			ReflectionHelpers.MemberwiseUpdateUsing(this, invoice, null);
		}

		public ExtendedInvoiceWithUserDetails(ExtendedInvoice invoice)
		{
			ReflectionHelpers.MemberwiseUpdateUsing(this, invoice, null);
		}

		protected void SetOwnerData(UserAndLogin owner)
		{
			// A null owner leaves every owner field unchanged, which is why the owner parameter
			// can be optional in the constructors.
			if (owner != null)
			{
				OwnerId = owner.Id;
				OwnerFullName = owner.FullName;
				OwnerFirstName = owner.FirstName;
				OwnerLastName = owner.LastName;
				OwnerMail = owner.Mail;
				Manager_Id = owner.Manager_Id;
				OwnerMailAlias = owner.MailAlias;
				OwnerUserType = owner.UserType;
				OwnerCurrency = owner.Currency;
				OwnerPayId = owner.PayId;
				OwnerPayId2 = owner.PayId2;
				OwnerPayId3 = owner.PayId3;
				OwnerPayId4 = owner.PayId4;
				OwnerPayId5 = owner.PayId5;
				OwnerPayId6 = owner.PayId6;
				OwnerVendor = owner.Vendor;
				OwnerLocalCountry = owner.GetLocalCountry();
				OwnerLocalCurrency = owner.GetLocalCurrency();
				OwnerConfigurationSettings = owner.GetConfigurationSettings();
				OwnerExternalUserType = owner.ExternalUserType;
				Reviewer_Id = owner.Reviewer_Id;
				UserState = owner.UserState;
				// The owner's own id is passed, so this records whether the owner is a manager.
				IsOwnerManager = owner.IsOwnerManager(owner.Id);
				OwnerIKRatesId = owner.IKRates_Id;
			}
		}

		public UserAndLogin GetOwner(Guid companyId)
		{
			// Mail, alias, currency, vendor and external user type are then overwritten with the
			// values stored on this invoice.
			var owner = IInvoiceBaseExtensions.GetOwner(this, companyId);
			owner.Mail = OwnerMail;
			owner.MailAlias = OwnerMailAlias;
			owner.Currency = OwnerCurrency;
			owner.Vendor = OwnerVendor;
			owner.ExternalUserType = OwnerExternalUserType;
			return owner;
		}

		public string GetOwnerRealFullName(string language)
		{
			// External accountants and administrators are shown by a localized generic label
			// instead of their own name.
			return OwnerExternalUserType == ExternalUserType.ExternalAccountant || OwnerExternalUserType == ExternalUserType.ExternalAdministrator
					? LocalizationManager.GetLocalizationManager(new LocContext(language, null)).GetLocalizedString("export.anExternalAccountant", string.Empty)
					: OwnerFullName;
		}

		public void SetOwnerFullName(ExportableElement invoice)
		{
			// A null or empty source name keeps the current name, whereas the first-name and
			// last-name setters below copy unconditionally.
			if (!string.IsNullOrEmpty(invoice.OwnerFullName))
				OwnerFullName = invoice.OwnerFullName;
		}

		public void SetOwnerFullName(ExtendedInvoice invoice)
		{
			if (!string.IsNullOrEmpty(invoice.OwnerFullName))
				OwnerFullName = invoice.OwnerFullName;
		}

		public void SetOwnerFirstName(ExtendedInvoice invoice)
		{
			OwnerFirstName = invoice.OwnerFirstName;
		}

		public void SetOwnerLastName(ExtendedInvoice invoice)
		{
			OwnerLastName = invoice.OwnerLastName;
		}
		public string GetExtraDataByName(string firstKey, string secondKeyIfExists = null)
		{
			if (!string.IsNullOrWhiteSpace(firstKey))
			{
				if (string.IsNullOrWhiteSpace(secondKeyIfExists))
				{
					// With only one key, the category's own lookup is used, and a null Category
					// returns null rather than an empty string.
					return this.Category?.GetExtraDataByKey(firstKey);
				}

				Dictionary<string, Dictionary<string, string>> extraDataByName;
				try
				{
					// ExtraData maps key to (subkey to value); for example, {"a":{"b":"x"}} with
					// keys "a" and "b" returns "x".
					extraDataByName = !String.IsNullOrWhiteSpace(this.Category.ExtraData) ? SerializationHelpers.FromSerializedString<Dictionary<string, Dictionary<string, string>>>(this.Category.ExtraData, SerializationType.Newtonsoft) : null;
				}
				catch
				{
					// Unparseable extra data is treated as absent, so the method falls through to
					// an empty string.
					extraDataByName = null;
				}
				if (!extraDataByName.IsNullOrEmpty())
				{
					Dictionary<string, string> content = null;
					string contentValue = String.Empty;
					if (extraDataByName.TryGetValue(firstKey, out content) &&
							!content.IsNullOrEmpty() &&
							content.TryGetValue(secondKeyIfExists, out contentValue))
					{
						return contentValue;
					}
				}
			}
			// A blank firstKey, or a key missing at either level, ends here.
			return String.Empty;
		}
		public ExtendedInvoiceWithUserDetails(Category category, ExtendedMission mission, PaymentInstrument paymentInstrument, UserAndLogin owner = null, SupplierInDb supplier = null, Vehicle vehicle = null, Dictionary<string, string> companySubsidiaryConfigSettings = null)
				: base(category, mission, paymentInstrument, supplier, vehicle, companySubsidiaryConfigSettings)
		{
			SetOwnerData(owner);
		}

		/// <summary>
		/// Builds the invoice as the base constructor does, then copies the owner details.
		/// </summary>
		public ExtendedInvoiceWithUserDetails(IInvoiceBase invoice, Category category, ExtendedMission mission, PaymentInstrument paymentInstrument, Project project,
			LocContext locContext, string userCurrencyOverride, bool isUserAllowedToUse, UserAndLogin owner, SupplierInDb supplier, Vehicle vehicle,
			decimal? deductedValueFromAdvance, Dictionary<string, string> companySubsidiaryConfigSettings = null)
				: base(invoice, category, mission, paymentInstrument, project, locContext, userCurrencyOverride, isUserAllowedToUse, owner, supplier, vehicle,
					companySubsidiaryConfigSettings: companySubsidiaryConfigSettings, deductedValueFromAdvance: deductedValueFromAdvance)
		{
			// The owner goes to the base constructor and is also copied into this type's own
			// Owner* fields.
			SetOwnerData(owner);
		}

		[DataMember]
		public string OwnerMail { get; set; }

		[DataMember]
		public string OwnerMailAlias { get; set; }

		[DataMember]
		public string OwnerCurrency { get; set; }

		/// <summary>
		/// The protected setter limits writes to this class hierarchy; it is filled by SetOwnerData
		/// and read back by GetOwner.
		/// </summary>
		[DataMember]
		public string OwnerVendor { get; protected set; }
	}
}
