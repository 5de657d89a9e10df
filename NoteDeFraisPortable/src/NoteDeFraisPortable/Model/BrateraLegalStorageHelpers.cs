/*
 * Classifies a country code into a legal storage type and uses that class to decide whether an
 * invoice or attached file counts as legally archived, and which localization key describes its
 * archiving state. GetLegalStorageTypeFromCountryCode is the one place that groups countries, and
 * both other methods depend on its result.
 */
using System;
using Bratera.Helpers;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Helpers;
using Bratera.Foundations.Globalization;
using NoteDeFraisPortable.Archiving;

namespace NoteDeFraisPortable.Model
{
	public static class BrateraLegalStorageHelpers
	{
		/// <summary>
		/// The code is upper-cased before matching, so "es" and "ES" both give SourceToVerify. A
		/// null code falls to the default branch, as does any unlisted code such as "NL", and gives
		/// Default.
		/// </summary>
		public static LegalStorageType GetLegalStorageTypeFromCountryCode(string countryCode)
		{
			switch (countryCode?.ToUpperInvariant())
			{
				case "ES":
				case "BE":
					return LegalStorageType.SourceToVerify;
				case "FR":
				case "GB":
				case "US":
				case "AU":
				case "CA":
				case "DE":
				case "DK":
				case "PT":
				case "FI":
				case "IT":
				case "LU":
					return LegalStorageType.NoSourceToVerify;
				default:
					return LegalStorageType.Default;
			}
		}
		/// <summary>
		/// A null info gives false and an empty country gives true. Countries needing a verified
		/// source count only when signed. Countries needing no source count as archived, and
		/// Default countries do not.
		/// </summary>
		public static bool InvoiceOrAttachedFileIsLegallyArchived(SignatureInfo invoiceOrAttachedFileSignatureInfo) //adaptée aux attached file aussi.
		{
			if(invoiceOrAttachedFileSignatureInfo == null)
			{
				return false;
			}
			var localCountry = invoiceOrAttachedFileSignatureInfo.LocalCountry;
			var signed = invoiceOrAttachedFileSignatureInfo.IsSigned;

			if (string.IsNullOrEmpty(localCountry))
			{
				return true; //initialement lorsque pas de CountryCode, on considère que la pièce jointe est déjà archivée à l'origine 
			}
			else if (GetLegalStorageTypeFromCountryCode(localCountry) == LegalStorageType.SourceToVerify) 
			{
				// A null IsSigned is treated as unsigned.
				return signed.HasValue && signed.Value;
			}
			else if (GetLegalStorageTypeFromCountryCode(localCountry) == LegalStorageType.NoSourceToVerify)
			{
				return true;
			}

			return false;
		}
		public static string GetArchivingLocalizationTitleKey(LegalStorageType legalStorageType, bool isLegallyArchived, bool isAttachedFile, string localCountry)
		{
			// An attached file with no country takes the signed/unsigned keys whenever the current
			// view model has archiving for "ES", whatever its storage type.
			if(isAttachedFile && string.IsNullOrEmpty(localCountry) && ViewModel.Current.HasBrateraLegalArchiving("ES"))
			{
				return isLegallyArchived ? "invoice.legalArchiving.documentDetailsModal.modalMessage.signed" : "invoice.legalArchiving.documentDetailsModal.modalMessage.unsigned";
			}

			switch (legalStorageType)
			{
				case LegalStorageType.SourceToVerify:
					return  isLegallyArchived ? "invoice.legalArchiving.documentDetailsModal.modalMessage.signed" : "invoice.legalArchiving.documentDetailsModal.modalMessage.unsigned";
				case LegalStorageType.NoSourceToVerify:
					return isAttachedFile ? "document.legalArchiving.conserved" : "invoice.legalArchiving.conserved";			
			}

			// Default and any other storage type end here with the "to confirm" keys.
			return isAttachedFile ? "document.legalArchiving.conserved.toConfirm" : "invoice.legalArchiving.conserved.toConfirm";
		}
	}
}
