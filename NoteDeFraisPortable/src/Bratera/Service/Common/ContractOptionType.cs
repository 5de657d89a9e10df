/*
 * Serializable contract options with explicit numbers 0 to 17, so each value keeps its meaning
 * however the members are ordered. Four members (PowerBI, Advances, MissionsOrders, Staging) carry
 * ShowInSwagger with the same group name, and the other fourteen carry OpenApiIgnoreEnum.
 */
using Bratera.Service.Common.Model;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum ContractOptionType
	{

		[ShowInSwagger("BankingPartnerManagement")]
		[EnumMember]
		PowerBI = 0,

		[OpenApiIgnoreEnum]
		[EnumMember]
		CDC = 1,

		[OpenApiIgnoreEnum]
		[EnumMember]
		EBills = 2,

		[OpenApiIgnoreEnum]
		[EnumMember]
		Maintenance = 3,

		[OpenApiIgnoreEnum]
		[EnumMember]
		Subscriptions = 4,

		[ShowInSwagger("BankingPartnerManagement")]
		[EnumMember]
		Advances = 5,

		[OpenApiIgnoreEnum]
		[EnumMember]
		Purchases = 6, // [Warning] Confusing with ContractRuleType of the same name. This option is being deprecated as a CXO.

		[ShowInSwagger("BankingPartnerManagement")]
		[EnumMember]
		MissionsOrders = 7,

		[OpenApiIgnoreEnum]
		[EnumMember]
		BankReconciliation = 8,

		/// <summary>
		/// CDC10 is its own option at 9, not a variant of CDC at 1, so each value must be tested
		/// separately.
		/// </summary>
		[OpenApiIgnoreEnum]
		[EnumMember]
		CDC10 = 9,

		[OpenApiIgnoreEnum]
		[EnumMember]
		Seats = 10,
		
		[ShowInSwagger("BankingPartnerManagement")]
		[EnumMember]
		Staging = 11,

		[OpenApiIgnoreEnum]
		[EnumMember]
		VcardModule = 12,

		[OpenApiIgnoreEnum]
		[EnumMember]
		VcardSubscription = 13,
		
		[OpenApiIgnoreEnum]
		[EnumMember]
		BrateraLegalStorage = 14,
		
		[OpenApiIgnoreEnum]
		[EnumMember]
		Support = 15,

		[OpenApiIgnoreEnum]
		[EnumMember]
		BrateraPhysicalCard = 16,

		/// <summary>
		/// Highest value; the numbering has no gaps, so a new option would take 18.
		/// </summary>
		[OpenApiIgnoreEnum]
		[EnumMember]
		BrateraPayment = 17
	}
}
