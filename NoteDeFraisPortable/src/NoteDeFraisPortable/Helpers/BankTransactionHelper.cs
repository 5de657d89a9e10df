/*
 * Defines three string-backed value sets, special regime codes, identification types and reporting
 * periods, each shaped like an enumeration with a fixed string code. Constructors are private, so
 * instances come only from the static properties, and every property read builds a new object, so
 * two reads are never the same reference and comparisons must use Value. The Description
 * attributes carry readable text that can be fetched by reflection.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Helpers
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class SpecialRegimeCodeOrSignificance
	{
		/// <summary>
		/// Private so callers cannot create codes outside the listed properties.
		/// </summary>
		private SpecialRegimeCodeOrSignificance(string value)
		{
			Value = value;
		}

		/// <summary>
		/// The setter is public, but since each property read returns a fresh instance, changing
		/// one object's Value does not alter what the static property returns next time.
		/// </summary>
		public string Value
		{
			get;
			set;
		}

		#region Values descriptions

		/// <summary>
		/// Codes are two-digit, zero-padded strings matching the property suffix; after RC9 with
		/// "09" the list continues at RC12 with "12", so there is no RC10 or RC11.
		/// </summary>
		[Description("General regime operation.")]
		public static SpecialRegimeCodeOrSignificance RC1
		{
			get
			{
				return new SpecialRegimeCodeOrSignificance("01");
			}
		}

		[Description("Operations by which employers pay compensation in acquisitions to people under the special regime for agriculture, livestock and fishing.")]
		public static SpecialRegimeCodeOrSignificance RC2
		{
			get
			{
				return new SpecialRegimeCodeOrSignificance("02");
			}
		}

		[Description("Operations to which the special regime for used goods, art objects, antiques and collectibles applies.")]
		public static SpecialRegimeCodeOrSignificance RC3
		{
			get
			{
				return new SpecialRegimeCodeOrSignificance("03");
			}
		}

		[Description("Special regime for investment gold.")]
		public static SpecialRegimeCodeOrSignificance RC4
		{
			get
			{
				return new SpecialRegimeCodeOrSignificance("04");
			}
		}

		[Description("Special regime for travel agents.")]
		public static SpecialRegimeCodeOrSignificance RC5
		{
			get
			{
				return new SpecialRegimeCodeOrSignificance("05");
			}
		}

		[Description("Special regime for VAT entities (Advanced Level).")]
		public static SpecialRegimeCodeOrSignificance RC6
		{
			get
			{
				return new SpecialRegimeCodeOrSignificance("06");
			}
		}

		[Description("Special regime of the cash criterion.")]
		public static SpecialRegimeCodeOrSignificance RC7
		{
			get
			{
				return new SpecialRegimeCodeOrSignificance("07");
			}
		}

		[Description("Operations subject to the IPSI / IGIC (Tax on Production, Services and Import / Canarian Indirect General Tax).")]
		public static SpecialRegimeCodeOrSignificance RC8
		{
			get
			{
				return new SpecialRegimeCodeOrSignificance("08");
			}
		}

		[Description("Intra-community acquisitions of goods and services.")]
		public static SpecialRegimeCodeOrSignificance RC9
		{
			get
			{
				return new SpecialRegimeCodeOrSignificance("09");
			}
		}

		[Description("Business premises leasing operations.")]
		public static SpecialRegimeCodeOrSignificance RC12
		{
			get
			{
				return new SpecialRegimeCodeOrSignificance("12");
			}
		}

		[Description("Invoice corresponding to an import (reported without associating a DUA).")]
		public static SpecialRegimeCodeOrSignificance RC13
		{
			get
			{
				return new SpecialRegimeCodeOrSignificance("13");
			}
		}

		/// <summary>
		/// The highest code this class can produce is "14".
		/// </summary>
		[Description("First semester 2017 and other invoices prior to inclusion in the SII.")]
		public static SpecialRegimeCodeOrSignificance RC14
		{
			get
			{
				return new SpecialRegimeCodeOrSignificance("14");
			}
		}
		#endregion
	}

	/// <summary>
	/// Same pattern as the regime codes: a private constructor and one fresh instance per property
	/// read.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class IdentificationType
	{
		private IdentificationType(string value)
		{
			Value = value;
		}

		public string Value
		{
			get;
			set;
		}

		#region Values descriptions

		/// <summary>
		/// The property suffix is one less than the code: IT1 gives "02" and IT6 gives "07", so
		/// nothing here yields "01".
		/// </summary>
		[Description("NIF-VAT")]
		public static IdentificationType IT1
		{
			get
			{
				return new IdentificationType("02");
			}
		}

		[Description("PASSPORT")]
		public static IdentificationType IT2
		{
			get
			{
				return new IdentificationType("03");
			}
		}

		[Description("OFFICIAL IDENTIFICATION DOCUMENT ISSUED BY THE COUNTRY OR TERRITORY OF RESIDENCE")]
		public static IdentificationType IT3
		{
			get
			{
				return new IdentificationType("04");
			}
		}

		[Description("RESIDENCE CERTIFICATE")]
		public static IdentificationType IT4
		{
			get
			{
				return new IdentificationType("05");
			}
		}

		[Description("OTHER PROBATORY DOCUMENT")]
		public static IdentificationType IT5
		{
			get
			{
				return new IdentificationType("06");
			}
		}

		[Description("NOT CENSORED")]
		public static IdentificationType IT6
		{
			get
			{
				return new IdentificationType("07");
			}
		}
		#endregion
	}

	/// <summary>
	/// Month, annual and quarter periods share one Value string; a caller telling them apart must
	/// inspect the code itself.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class Period
	{
		private Period(string value)
		{
			Value = value;
		}

		public string Value
		{
			get;
			set;
		}

		#region period values

		/// <summary>
		/// Month properties give zero-padded two-digit codes in calendar order, from "01" for
		/// January to "12" for December.
		/// </summary>
		public static Period January
		{
			get
			{
				return new Period("01");
			}
		}

		public static Period February
		{
			get
			{
				return new Period("02");
			}
		}

		public static Period March
		{
			get
			{
				return new Period("03");
			}
		}

		public static Period April
		{
			get
			{
				return new Period("04");
			}
		}

		public static Period May
		{
			get
			{
				return new Period("05");
			}
		}

		public static Period June
		{
			get
			{
				return new Period("06");
			}
		}

		public static Period July
		{
			get
			{
				return new Period("07");
			}
		}

		public static Period August
		{
			get
			{
				return new Period("08");
			}
		}

		public static Period September
		{
			get
			{
				return new Period("09");
			}
		}

		public static Period October
		{
			get
			{
				return new Period("10");
			}
		}

		public static Period November
		{
			get
			{
				return new Period("11");
			}
		}

		public static Period December
		{
			get
			{
				return new Period("12");
			}
		}

		/// <summary>
		/// Annual and the quarters use a digit followed by a letter, as in "0A" and "1T" through
		/// "4T", so they never collide with the numeric month codes.
		/// </summary>
		public static Period Annual
		{
			get
			{
				return new Period("0A");
			}
		}

		public static Period Quarter1
		{
			get
			{
				return new Period("1T");
			}
		}

		public static Period Quarter2
		{
			get
			{
				return new Period("2T");
			}
		}

		public static Period Quarter3
		{
			get
			{
				return new Period("3T");
			}
		}

		public static Period Quarter4
		{
			get
			{
				return new Period("4T");
			}
		}

		#endregion
	}
}
