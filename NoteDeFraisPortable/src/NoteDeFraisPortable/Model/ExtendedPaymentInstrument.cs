/*
 * Copies a payment instrument's descriptive fields into a serializable subtype that adds the
 * owner's id, names, mail, language, external user type and pay id. OwnerFullName has no setter
 * and is worked out on every read: an external accountant owner gets a localized label, an owner
 * missing either name gets the part of OwnerMail before '@', and any other owner gets "first
 * last". Only OwnerFullName, OwnerMail and PayId carry ExportableProperty markers, at positions 3,
 * 4 and 5.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Helpers;
using NoteDeFraisPortable.Helpers;
using Bratera.Service.Common;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/VelmemexTechData")]
	public class ExtendedPaymentInstrument : PaymentInstrument
	{
		[JsonConstructor]
		public ExtendedPaymentInstrument () : base () {}

		public ExtendedPaymentInstrument (PaymentInstrument paymentInstrument, Guid ownerId, string ownerFirstName = null, string ownerLastName = null) : base ()
		{
            // A null source leaves every inherited field at its default but still sets the owner
            // fields below, so a record with owner data alone can be built.
            if (paymentInstrument != null)
            {
                this.Name = paymentInstrument.Name;
				this.Description = paymentInstrument.Description;
				this.IsActive = paymentInstrument.IsActive;
				this.InstrumentType = paymentInstrument.InstrumentType;
				this.AccountType = paymentInstrument.AccountType;
				this.LastDigits = paymentInstrument.LastDigits;
                this.CardKey = paymentInstrument.CardKey;
                this.JournalCode = paymentInstrument.JournalCode;
                this.Auxiliary = paymentInstrument.Auxiliary;
                this.AccountNumber = paymentInstrument.AccountNumber;
                this.PaymentCardType = paymentInstrument.PaymentCardType;
			}

			this.OwnerId        = ownerId;
			this.OwnerFirstName = ownerFirstName;
			this.OwnerLastName  = ownerLastName;
		}

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public Guid OwnerId { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public string OwnerFirstName { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public string OwnerLastName { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false), ExportableProperty("GenExport.DefaultKeys.OwnerFullName", 3, false, PlatformTypes.Backend | PlatformTypes.Web)]
		public string OwnerFullName
		{
			get
			{
				// This check runs first, so an external accountant gets the label even when both
				// names are set.
				if (this.OwnerExternalUserType == ExternalUserType.ExternalAccountant)
				{
					// The label depends on Language, which the copy constructor never sets, so it
					// must be assigned before this property is read.
					var localizationManager = LocalizationManager.GetLocalizationManager(new LocContext(Language, null));
					return localizationManager.GetLocalizedString("export.externalAccountant", string.Empty);
				}
				else if (OwnerFirstName == null || OwnerLastName == null)
				{
					// If either name is null, neither name is used. For example, first "Ann", last
					// null and mail "ann@host" give "ann".
					return GetFullNameFromEmail(OwnerMail);
				}
				else
				{
					// An empty but non-null name still takes this branch, so first "" and last
					// "Lee" give " Lee".
					return OwnerFirstName + " " + OwnerLastName;
				}
			}
		}

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public string Language { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public ExternalUserType OwnerExternalUserType { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false), ExportableProperty("GenExport.DefaultKeys.OwnerMail", 4, false, PlatformTypes.Backend | PlatformTypes.Web)]
		public string OwnerMail { get; set; }

		[DataMember(IsRequired = false, EmitDefaultValue = false), ExportableProperty("GenExport.PaymentInstrument.PayId", 5, false, PlatformTypes.Backend | PlatformTypes.Web)]
		public string PayId { get; set; }

		public static string GetFullNameFromEmail (string mail)
		{
			// A null mail gives null, a mail without '@' comes back whole, and a mail starting
			// with '@' gives "".
			return mail?.Split('@')[0];
		}
	}
}
