/*
 * Shared login, sync, card payment and sandbox contracts. The login response carries user
 * identity, company and manager ids, and the token with its optional lifetime, and it inherits
 * access control configurations. Only SyncType, ChangeType and UserValidationResult carry data
 * contract attributes. The other enums are plain, and several take implicit values counted from 0
 * in declaration order.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;

namespace NoteDeFraisPortable.WebService;

public interface ILoginResponse : IWithAccessControlConfigurations
{
	Guid Id { get; set; }
	string UserToken { get; set; }

	string LastName { get; set; }
	string FirstName { get; set; }
	string Address { get; set; }
	string City { get; set; }
	string PhoneNumber { get; set; }
	string Mail { get; set; }
	string ZipCode { get; set; }
	string MailAlias { get; set; }
	string Language { get; set; }
	DateTime CreationDate { get; set; }
	string CountryCode { get; set; }
	string FaxNumber { get; set; }
	string Currency { get; set; }
	int ShemaVersion { get; set; }
	Guid Company_Id { get; set; }
	Guid Login_Id { get; set; }
	Guid? Manager_Id { get; set; }

	/// <summary>
	/// Fully qualified so that the UserType from Bratera.Service.Common is used, not any type of
	/// the same name from the other imported namespaces.
	/// </summary>
	Bratera.Service.Common.UserType UserType { get; set; }

	UserRoleEnum? UserRole { get; set; }

	/// <summary>
	/// Nullable, so a response may leave the token lifetime unset. When set, it is a count of
	/// seconds, for example 3600 for one hour.
	/// </summary>
	ulong? UserTokenDurationSeconds { get; set; }
}

[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
public enum SyncType
{
	[EnumMember]
	Partial = 0,

	[EnumMember]
	Full = 1
}

public interface ISyncInputOnlySyncResult
{
	SyncType SyncType { get; set; }
}

public enum AuthorizationType
{
	Classic = 0,
	PreAuthorization = 1,
	DataRequest = 2
}

/// <summary>
/// The values are implicit, so Accepted is 0 and a default-initialised outcome reads as Accepted.
/// Inserting a member renumbers every member after it.
/// </summary>
public enum CardAuthorizationOutcome
{
	Accepted,
	AccountClosed,
	AccountSuspended,
	AtmWithdrawalAmountLimitExceeded,
	AtmWithdrawalNumberLimitExceeded,
	AuthorizationConsumed,
	AuthorizationUpdated,
	AuthorizationValidityExceeded,
	CardCanceled,
	CardExpired,
	CardholderCancelation,
	CardLost,
	CardNotProvidedToCardholderOrClosed,
	CardNumberInvalid,
	CardOpposedCardStolen,
	CardOutOfOrder,
	CardTemporarilyLocked,
	CardUnknown,
	DoNotHonor,
	eMoneyAccount,
	eMoneyAccountLimitExceeded,
	IncorrectPinCodeAttemptsExceeded,
	InsufficientFunds,
	MerchantInvalid,
	MiscellaneousReason,
	OriginalTransactionNotFound,
	PartialApproval,
	PartialCancelation,
	PeriodAmountLimitExceeded,
	PeriodNumberTransactionLimitExceeded,
	PinCodeInvalid,
	PinCodeValidationImpossible,
	SpendingLimitsReached,
	TechnicalError,
	TransactionAmountLimitExceeded,
	TransactionCurrencyIncorrect,
	TransactionInvalid,
	TransactionNotAuthorizedForCardholder,
	TransactionNotAuthorizedForPointOfSale
}

public interface IMobilePaymentProvider
{
	/// <summary>
	/// Takes receipt data as a string and returns a string result. The format of both is left to
	/// implementations.
	/// </summary>
	string PurchaseItem(string receiptData);
}

public interface IWithRediretionLink
{
	string RedirectionLink { get; set; }
}

public enum SandboxUserIdentificationStatus
{
	Uninitiated,
	Processing,
	ValidIdentity,
	InsufficientDocumentQuality,
	InvalidIdentity
}

public enum SandboxUserVerificationStatus
{
	NotStarted,
	WaitingForInformation,
	Pending,
	Verified
}

public enum OutgoingCardOperationType
{
	Authorization = 0,
	Debit = 1,
	DebitReverse = 2,
	Credit = 3,
	CreditReverse = 4
}

public enum CardTransactionCategory
{
	InStore = 0,
	eCommerce = 1,
	eCommerceWith3DS = 2,
	Withdrawal = 3,
	Other = 4
}

public enum SimulationCardType
{
	Physical = 0,
	Virtual = 1
}

/// <summary>
/// Add is 0 and Delete is 1, by position.
/// </summary>
[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
public enum ChangeType
{
	[EnumMember]
	Add,

	[EnumMember]
	Delete
}

[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
public enum UserValidationResult
{
	[EnumMember]
	SuccessValidation = 0,

	[EnumMember]
	AlreadyValidated = 1,

	[EnumMember]
	LinkProblem = 2,

	[EnumMember]
	FailedValidation = 3,

	[EnumMember]
	FormRequired = 4
}
