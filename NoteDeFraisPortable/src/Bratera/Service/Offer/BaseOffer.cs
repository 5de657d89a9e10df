/*
 * Models subscription offers. BaseOffer holds the offer type, optional duration, prepaid user
 * count and per-user rate, and formats that rate as a euro string. OfferFromJson adds per-language
 * dictionaries of name, description and features, and OfferTypeDetails copies one language out of
 * them. CompanyOfferWithDetails extends CompanyOffer with offer details, user counts, payment
 * details and a coupon, and reuses the same rate formatting.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
namespace Bratera.Service.Offer
{

	[DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
	public class BaseOffer
	{
		[DataMember]
		public OfferType Id { get; set; }
		[DataMember]
		public int? OfferDays { get; set; }
		[DataMember]
		public decimal RatePerUser { get; set; }
		[DataMember]
		public int? PrepaidUsers { get; set; }

		/// <summary>
		/// Json.NET honours DataContract opt-in, writing only DataMember members and those with
		/// JsonProperty; this attribute brings in the computed string, and Include keeps it even
		/// under settings that drop defaults.
		/// </summary>
		[JsonProperty( DefaultValueHandling = DefaultValueHandling.Include )]
		public string RatePerUserStr => ConvertRatePerUserToString( RatePerUser );

		/// <summary>
		/// Whole amounts print with no decimals and others with exactly two: 12m gives "12€", 9.9m
		/// gives "9.90€". The invariant culture keeps the dot as the separator whatever the server
		/// locale.
		/// </summary>
		public static string ConvertRatePerUserToString( decimal ratePerUser )
		{
			if( Math.Floor( ratePerUser ) == ratePerUser )
				return ratePerUser.ToString( "0€", CultureInfo.InvariantCulture );

			return ratePerUser.ToString( "0.00€", CultureInfo.InvariantCulture );
		}
	}

	[DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
	public class CompanyOfferWithDetails: CompanyOffer
	{	
		public CompanyOfferWithDetails()
		{
		}

		[DataMember]
		public int? OfferDays { get; set; }
		[DataMember]
		public decimal OfferRatePerUser { get; set; }
		[DataMember]
		public int? PrepaidUsers { get; set; }
		[DataMember]
		public string OfferName { get; set; }
		[DataMember]
		public bool IsCompanyAutoRenew { get; set; }
		[DataMember]
		public string OfferDescription { get; set; }
		[DataMember]
		public List<string> OfferFeatures { get; set; }
		[DataMember]
		public int? ActiveUsers { get; set; }
		[DataMember]
		public int? FreeUsers { get; set; }
		[DataMember]
		public Bratera.Service.Common.Payment.BillingPaymentDetails BillingPaymentDetails { get; set; }
		[DataMember]
		public ExtendedCoupon Coupon { get; set; }

		[DataMember]
		public bool IsTakenInChargeByPartner { get; set; }

		/// <summary>
		/// Has neither DataMember nor JsonProperty, so neither the data-contract serializer nor
		/// Json.NET writes it; it lives only in memory.
		/// </summary>
		public bool IsCurrentOffer { get; set; }

		[JsonProperty( DefaultValueHandling = DefaultValueHandling.Include )]
		public string RatePerUserStr => BaseOffer.ConvertRatePerUserToString( OfferRatePerUser );

		
	}

	[DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
	public class OfferFromJson : BaseOffer
	{
		[DataMember]
		public Dictionary<string, string> Name { get; set; }
		[DataMember]
		public Dictionary<string, string> Description { get; set; }
		[DataMember]
		public Dictionary<string, List<string>> Features { get; set; }
	}

	[DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
	public class OfferTypeDetails : BaseOffer
	{
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public string Description { get; set; }
		[DataMember]
		public List<string> Features { get; set; }

		public OfferTypeDetails()
		{
			
		}

		/// <summary>
		/// Each dictionary is indexed directly, so a language missing from Name, Description or
		/// Features throws KeyNotFoundException, and a null dictionary throws
		/// NullReferenceException.
		/// </summary>
		public OfferTypeDetails( OfferFromJson offerFromJson, string language )
		{
			Id = offerFromJson.Id;

			Name = offerFromJson.Name[ language ];
			Description = offerFromJson.Description[ language ];
			OfferDays = offerFromJson.OfferDays;
			RatePerUser = offerFromJson.RatePerUser;
			PrepaidUsers = offerFromJson.PrepaidUsers;
			Features = offerFromJson.Features[ language ];
		}
	}
}
