/*
 * Sort keys for list queries, one enum per kind of list, all exchanged under a single data
 * contract namespace. Each member is marked as an enum member, so the serializer writes its name:
 * renaming a member changes what goes over the wire, while the explicit number fixes its integer
 * value. Most of these enums reserve 0 for None and leave gaps between groups of related keys.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts;

[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
public enum TagsSortBy
{
	[EnumMember]
	None = 0,

	[EnumMember]
	Name = 1,

	[EnumMember]
	State = 2
}

[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
public enum TransactionsSortBy
{
	[EnumMember]
	None = 0,

	[EnumMember]
	State = 10,

	/// <summary>
	/// The numbers here do not follow declaration order. MerchantName is 31 while TransactionDate,
	/// listed after it, is 11, so a member's position says nothing about its value.
	/// </summary>
	[EnumMember]
	MerchantName = 31,

	[EnumMember]
	TransactionDate = 11,

	[EnumMember]
	Employee = 13,

	[EnumMember]
	Label = 20,

	[EnumMember]
	Amount = 30,

	[EnumMember]
	EmployeeLastName = 32,

	[EnumMember]
	StateThenTransactionDate = 33
}

[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
public enum SuppliersSortBy
{
	[EnumMember]
	None = 0,

	[EnumMember]
	Name = 10,

	[EnumMember]
	CreationDate = 20,

	[EnumMember]
	SupplierCollectiveAccount = 30,

	[EnumMember]
	CostAccount = 40,

	[EnumMember]
	IsActive = 50
}

/// <summary>
/// No member here is 0, so a default-initialised VehicleAssignmentSortBy holds a value that matches
/// neither StartDate nor EndDate.
/// </summary>
[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
public enum VehicleAssignmentSortBy
{
	[EnumMember]
	StartDate = 1,

	[EnumMember]
	EndDate = 2
}

[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
public enum UsersOffersSortBy
{
	[EnumMember]
	None = 0,

	[EnumMember]
	EndDate = 10,

	[EnumMember]
	UpdateDate = 20
}

[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
public enum UsersSortBy
{
	[EnumMember]
	None = 0,

	[EnumMember]
	CreationDate = 11,

	[EnumMember]
	LastLoginDate = 12,

	[EnumMember]
	LastName = 20,

	[EnumMember]
	FirstName = 21,

	[EnumMember]
	ManagerLastName = 30,

	[EnumMember]
	ManagerFirstName = 31,

	[EnumMember]
	UserState = 40,

	[EnumMember]
	UserType = 41,

	[EnumMember]
	Mail = 50,

	[EnumMember]
	Address = 60,

	[EnumMember]
	PhoneNumber = 61,

	[EnumMember]
	PayId = 62,

	[EnumMember]
	LocalCurrency = 63,

	[EnumMember]
	ValidatorFullName = 64
}

[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
public enum UserDelegationSortBy
{
	[EnumMember]
	None = 0,

	[EnumMember]
	DelegationType = 10,

	[EnumMember]
	OwnerName = 20,

	[EnumMember]
	OwnerMail = 30,

	[EnumMember]
	UserName = 40,

	[EnumMember]
	UserMail = 50,

	[EnumMember]
	StartDate = 60,

	[EnumMember]
	EndDate = 70
}

[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
public enum VehiclesSortBy
{
	[EnumMember]
	None = 0,

	[EnumMember]
	DateCreation = 10,

	[EnumMember]
	Name = 20,

	/// <summary>
	/// The numbers 30 and 90 are unused, so a key can be added in either gap without changing any
	/// existing value.
	/// </summary>
	[EnumMember]
	CreationYearKm = 40,

	[EnumMember]
	AdministrativePower = 50,

	[EnumMember]
	VehicleType = 60,

	[EnumMember]
	IsActive = 70,

	[EnumMember]
	OwnerFullName = 80,

	[EnumMember]
	State = 100
}
