/*
 * Serializable import kinds with fixed, sparse numbers, so each stored number stays tied to its
 * kind. Values below 100 cover users, projects, custom fields and card transactions, and 100, 101
 * and the unbroken run 200 to 218 cover the other import sources.
 */
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
	/// <summary>
	/// Enum of all import types.
	/// This enumeration must be checked with EvSFTPImportDataLinesTypeUmt table
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum ImportTypeEnum
	{
		[EnumMember]
		DelegatedUsers = 8,

		[EnumMember]
		CardTransactions = 10,

		[EnumMember]
		Users = 20,

		[EnumMember]
		Projects = 30,

		[EnumMember]
		UserProjects = 40,

		[EnumMember]
		CustomFields = 50,

		/// <summary>
		/// The value is 61, not 60, so values cannot be derived by a fixed step.
		/// </summary>
		[EnumMember]
		CustomFieldValues = 61,

		/// <summary>
		/// The second range opens at 100, and 102 to 199 are unused.
		/// </summary>
		[EnumMember]
		TravelEgencia = 100,
		[EnumMember]
		TravelUber = 101,

		[EnumMember]
		ExpensesNotilus = 200,

		[EnumMember]
		BankAccounts = 201,

		[EnumMember]
		TravelAmex = 202,

		[EnumMember]
		BrateraTravel = 203,
		
		[EnumMember]
		CleanSftp = 204,

		[EnumMember]
		AirPlusTravel = 205,

		[EnumMember]
		HavasTravel = 206,

		[EnumMember]
		TravelPerk = 207,

		[EnumMember]
		VYVFactureRestaurant = 208,

		[EnumMember]
		Vinci = 209,

		[EnumMember]
		Hertz = 210,
		
		[EnumMember]
		Selectour = 211,

		[EnumMember]
		Trainline = 212,

		[EnumMember]
		BrateraCards = 213,

		[EnumMember]
		NorravexForfaitInvoice = 214,

		[EnumMember]
		TravelGds = 215,

		[EnumMember]
		NorravexPackageAdjustmentInvoice = 216,

		[EnumMember]
		MondialRelayShell = 217,

		/// <summary>
		/// SVM travels import
		/// </summary>
		[EnumMember]
		TravelSVM = 218
	}
}
