/*
 * Defines data-contract enums for bank account rules, accepted bank account formats and e-mail
 * destination choices, all in one contract namespace.
 */
using System.Runtime.Serialization;

namespace Bratera.Helpers
{
	/// <summary>
	/// Members have no explicit values; the data contract serializer writes enums by member name,
	/// so renaming a member breaks exchanged data while appending one does not.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum BankAccountConfig
	{
		[EnumMember]
		EmployeeCanNotEditBankAccount,
		[EnumMember]
		EmployeeCanEditBankAccount,
		[EnumMember]
		EmployeeMustHaveBankAccountForMission,
		[EnumMember]
		EmployeeMustHaveBankAccountForAdvance,
		[EnumMember]
		EmployeeMustHaveBankAccountForAdvanceAndMissions
	}


	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum BankAccountTypeConfig
	{
		[EnumMember]
		All,
		[EnumMember]
		Rib,
		[EnumMember]
		Sepa
	}

	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum EmailDestinationType
	{
		[EnumMember]
		All,
		[EnumMember]
		OnlyMail,
		[EnumMember]
		OnlyMailAlias,
		[EnumMember]
		MailOnlyIfMailAliasNotFound
	}
	
}
