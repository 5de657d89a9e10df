/*
 * Extends the company record with payment data kept as strings and a referral id. It adds
 * accessors that convert the default billing payment details to and from their serialized text,
 * using the default serialization type. Two read-only properties give the name and mail cut to 30
 * characters for display.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common.Payment;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{
	[DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
	public class CompanyInDb: Company,IWithLastChangedBy
	{
		[DataMember]
		public String PaymentWalletStr { get; set; }
		[DataMember]
		public String DefautBillingPaymentDetailsStr { get; set; }
		[DataMember(IsRequired = false)]
		public Guid? Referral_Id { get; set; }
		
		public BillingPaymentDetailsInDb GetDefaultPaymentDetails()
		{
			return SerializationHelpers.FromSerializedString<BillingPaymentDetailsInDb>( DefautBillingPaymentDetailsStr, SerializationType.Default );
		}

		public void SetDefaultPaymentDetails( BillingPaymentDetailsInDb paymentDetails )
		{
			DefautBillingPaymentDetailsStr = SerializationHelpers.ToSerializedString( paymentDetails, SerializationType.Default );
		}

		public string TruncateCompanyName
		{
			get
			{
				// A blank name shows as "(Empty)"; the mail property has no such guard, so a null
				// Mail goes straight to TruncateString.
				if( string.IsNullOrWhiteSpace( this.Name ) )
					return "(Empty)";
				return this.Name.TruncateString( 30 );
			}
		}

		public string TruncateCompanyMail
		{
			get
			{
				return this.Mail.TruncateString( 30 );
			}
		}
	}
}
