/*
 * Defines the result codes that responses expose through IWithResultCode and IBaseResponse as
 * ResultCode, grouped in regions for success, rights, errors, redirects, invoices, invalid data,
 * missions, cards and the mobile app. Every member has an explicit number, and most carry
 * ShowInSwagger with a list of group names. Numbers do not follow the regions: 4 to 7 sit in error
 * and data regions while 0 to 3 and 10 to 15 are success codes. The last four names are aliases
 * that reuse the numbers of earlier members.
 */
using System.Runtime.Serialization;
using Bratera.Service.Common.Model;

namespace Bratera.Service
{
    /// <summary>
    /// With DataContract on the enum, only members marked EnumMember belong to the contract, so the
    /// aliases at the end are not part of it.
    /// </summary>
    [DataContract(Namespace = Namespaces.Contracts)]
    public enum ResultCodeEnum
    {
        #region Success
        /// <summary>
        /// Zero is the default value of the enum, so a response whose ResultCode was never set
        /// reads as Success.
        /// </summary>
        [EnumMember]
        Success = 0,
        /// <summary>
        /// PartialSuccess and NotPaid have no ShowInSwagger attribute, so they list no group names.
        /// </summary>
        [EnumMember]
        PartialSuccess = 1,
        [EnumMember]
        NotPaid = 2,

        /// <summary>
        /// OldAppVersion is filed under the Success region even though it reports an outdated
        /// client.
        /// </summary>
        [EnumMember]
        [ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
        OldAppVersion = 3,

        /// <summary>
        /// The success codes jump from 3 to 10; the values 4 to 7 in between are used by
        /// InvalidCredentials, AdditionalInformationNeeded, InvalidPinCode and InvalidData further
        /// down.
        /// </summary>
        [EnumMember]
        [ShowInSwagger("BankingPartnerManagement", "OcrBeta")]
        UserEmailExists = 10,
        [EnumMember]
        [ShowInSwagger("BankingPartnerManagement", "OcrBeta")]
        CompanyEmailExists = 11,

        [EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		UserEmailAliasExists = 12,

        [EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		IsTemporaryLogin = 13, //On a une propriété particulière qui doit changer le mot de passe à la fin du login

        /// <summary>
        /// PasswordExpired and IsReUsingOldPassword list BrateraManagement rather than Ocr and
        /// OcrBeta.
        /// </summary>
        [EnumMember]
		[ShowInSwagger("BrateraManagement", "OcrImageFeatures", "OcrLegalStorage")]
		PasswordExpired = 14,

        [EnumMember]
		[ShowInSwagger("BrateraManagement", "OcrImageFeatures", "OcrLegalStorage")]
		IsReUsingOldPassword = 15,
        #endregion

        #region Rights
        /// <summary>
        /// Rights codes use 20 and 30 to 31; NotAdminException in this namespace shares the name
        /// but no link between them is shown here.
        /// </summary>
        [EnumMember]
        NotAdmin = 20,

        [EnumMember]
        NotAllowed = 30,
        [EnumMember]
        NotAllowedToUseApp = 31,


        #endregion


        #region Errors

        /// <summary>
        /// InvalidArgument is 40, while BadRequest and NotFound below reuse the HTTP status numbers
        /// 400 and 404.
        /// </summary>
        [EnumMember]
        InvalidArgument = 40,

        [EnumMember]
        BadRequest = 400, // 400 Bad request
        [EnumMember]
        NotFound = 404, // 404 Not found
        /// <summary>
        /// NotManager is 50, so it sorts numerically between InvalidArgument and ExceedLimits even
        /// though it is written after 404.
        /// </summary>
        [EnumMember]
        [ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
        NotManager = 50,

        [EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		ExceedLimits = 60,

        /// <summary>
        /// Failed and LockedOut take adjacent numbers 70 and 71, with no ShowInSwagger on Failed.
        /// </summary>
        [EnumMember]
        Failed = 70,

        [EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		LockedOut = 71,

        [EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		UserDisabled = 80,
        [EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		UserNotValidated = 90,
        /// <summary>
        /// NothingToDo is 91 and NotVerifiedInvoice in the invoices region is 92, so those two
        /// numbers run on across regions.
        /// </summary>
        [EnumMember]
        NothingToDo = 91, //vendu en V4 on pourrait renvoyer 200
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		ClientError = 96,
        [EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		NetworkError = 97,
        /// <summary>
        /// ServiceError lists six groups, more than any other member.
        /// </summary>
        [EnumMember]
		[ShowInSwagger("BrateraManagement", "BankingPartnerManagement", "Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		ServiceError = 98,
        [EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		UnknownError = 99,

        /// <summary>
        /// NotValidZipCode through ExpiredExtensionCoupon continue the error numbers from 100 to
        /// 102.
        /// </summary>
        [EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		NotValidZipCode = 100,

		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		InvalidCoupon = 101,

		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		ExpiredExtensionCoupon = 102,

		/// <summary>
		/// InvalidCredentials, AdditionalInformationNeeded and InvalidPinCode take 4, 5 and 6,
		/// numbers that fall among the success codes although they sit in the Errors region; a new
		/// code must not reuse them.
		/// </summary>
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		InvalidCredentials = 4,

		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		AdditionalInformationNeeded = 5,

		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		InvalidPinCode = 6,

        #endregion

        #region Redirect

        /// <summary>
        /// Redirect and InvalidToken reuse the HTTP numbers 303 and 401.
        /// </summary>
        [EnumMember]
        Redirect = 303, // Redirect

        [EnumMember]
        InvalidToken = 401,

        /// <summary>
        /// The 900 range covers wallet, payment instrument and accountant codes, with gaps such as
        /// 911 and 912 unused.
        /// </summary>
        [EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		WalletNotFound = 901,
	    [EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		WalletDisabled = 902,
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		PaymentInstrumentExpired = 903,

		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		AccountantExists = 910,
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		AccountantNotExists = 913,

		/// <summary>
		/// Partner and licence codes take 1001, 1004 and 1005.
		/// </summary>
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		PartnerExists = 1001,
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		PartnerNotExists = 1004,
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		NotEnoughLicences = 1005,

		/// <summary>
		/// AlreadyExists lists only BrateraManagement.
		/// </summary>
		[EnumMember]
		[ShowInSwagger("BrateraManagement")]
		AlreadyExists = 1006,
		#endregion

		#region InvoicesManagement
		/// <summary>
		/// NotVerifiedInvoice is the only member of the invoices region.
		/// </summary>
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		NotVerifiedInvoice = 92,
		#endregion

		#region InvalidData
		/// <summary>
		/// InvalidData is 7, next to InvalidPinCode at 6, and has no ShowInSwagger attribute.
		/// </summary>
		[EnumMember]
        InvalidData = 7,
		#endregion

		#region Missions
		/// <summary>
		/// The mission codes run without gaps from 2000 to 2013.
		/// </summary>
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		AlvonorLimitActiveCardsError = 2000,
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		AlvonorLimitAmountAccountError = 2001,
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		AlvonorEndUsageError = 2002,
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		AlvonorWrongAccountIdError = 2003,
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		AlvonorWrongCurrencyCodeError = 2004,
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		InvalidCertificate = 2005,
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		InvalidPSPConfig = 2006,
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		MissionShortIdNull = 2007,
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		AlreadyDeleted = 2008,
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		CantUpdateLastAdmin = 2009,
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage")]
		TechnicalError = 2010,
		/// <summary>
		/// AccessDenied and InProgress add BrateraManagement to the four usual groups.
		/// </summary>
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage", "BrateraManagement")]
		AccessDenied = 2011,
		[EnumMember]
		[ShowInSwagger("Ocr", "OcrBeta", "OcrImageFeatures", "OcrLegalStorage", "BrateraManagement")]
		InProgress = 2012,

		/// <summary>
		/// Queued drops Ocr and OcrBeta from its group list.
		/// </summary>
		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage", "BrateraManagement")]
		Queued = 2013,
		#endregion

		#region Bratera Cards
		/// <summary>
		/// The card codes start at 3000 and list three groups up to 3009.
		/// </summary>
		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage", "BrateraManagement")]
		SwanAccountNotFound = 3000,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage", "BrateraManagement")]
		SwanAccountMembershipNotFound = 3001,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage", "BrateraManagement")]
		BrateraCardAlreadyExists = 3002,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage", "BrateraManagement")]
		SwanIntegrationNotFound = 3003,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage", "BrateraManagement")]
		BrateraCardNotFound = 3004,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage", "BrateraManagement")]
		AccountMembershipQueryFailed = 3005,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage", "BrateraManagement")]
		AccountMembershipAlreadyExists = 3006,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage", "BrateraManagement")]
		PhysicalCardPinNotReady = 3007,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage", "BrateraManagement")]
		BadPaymentIntegrationStatus = 3008,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage", "BrateraManagement")]
		InvalidBrateraCardState = 3009,

		/// <summary>
		/// From 3010 on, the card codes list only OcrImageFeatures and OcrLegalStorage.
		/// </summary>
		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage")]
		WebhookOperationFailed = 3010,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage")]
		PhysicalCardExists = 3011,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage")]
		PotentialBot = 3012,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage")]
		PotentialBotValidationCodeFailed = 3013,

		/// <summary>
		/// The numbers jump from 3013 to 3024 and then to 3030.
		/// </summary>
		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage")]
		ExternalUserNotAllowed = 3024,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage")]
		InvalidDateForRecurringBudget = 3030,
		#endregion

		#region Errors
		/// <summary>
		/// A second region named Errors starts here; region names have no effect on the values.
		/// </summary>
		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage")]
		Canceled = 4000,

		/// <summary>
		/// The 8000 codes run without gaps from 8000 to 8016.
		/// </summary>
		[EnumMember]
		[ShowInSwagger("BankingPartnerManagement", "OcrImageFeatures", "OcrLegalStorage")]
		MaxNumberOfElementsExceeded = 8000,

		[EnumMember]
		[ShowInSwagger("BankingPartnerManagement", "OcrImageFeatures", "OcrLegalStorage")]
		ClientCodeExists = 8001,

		[EnumMember]
		[ShowInSwagger("BankingPartnerManagement", "OcrImageFeatures", "OcrLegalStorage")]
		UserNotFound = 8002,

		[EnumMember]
		[ShowInSwagger("BankingPartnerManagement", "OcrImageFeatures", "OcrLegalStorage")]
		ClientCodeNotFound = 8003,

		[EnumMember]
		[ShowInSwagger("BankingPartnerManagement", "OcrImageFeatures", "OcrLegalStorage")]
		CardNotFound = 8004,

		[EnumMember]
		[ShowInSwagger("BankingPartnerManagement", "OcrImageFeatures", "OcrLegalStorage")]
		AdminExternalIdExists = 8005,

		[EnumMember]
		[ShowInSwagger("BankingPartnerManagement", "OcrImageFeatures", "OcrLegalStorage")]
		UserExternalIdExists = 8006,

		[EnumMember]
		[ShowInSwagger("BankingPartnerManagement", "OcrImageFeatures", "OcrLegalStorage")]
		InvalidEmail = 8007,

		/// <summary>
		/// From 8008 on, BankingPartnerManagement is no longer listed.
		/// </summary>
		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage")]
		UserSerialNumberExists = 8008,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage")]
		MileageConfigRectified = 8009,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage")]
		CardExists = 8010,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage")]
		InvalidPaymentRole = 8011,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage")]
		BankingAccountNameExists = 8012,

		[EnumMember]
		[ShowInSwagger("OcrImageFeatures", "OcrLegalStorage")]
		BankAccountNeeded = 8013,

		[EnumMember]
        [ShowInSwagger("OcrImageFeatures", "OcrLegalStorage")]
        SocketTimeOutError = 8014,

		/// <summary>
		/// These two codes carry OpenApiIgnoreEnum instead of ShowInSwagger.
		/// </summary>
		[EnumMember]
		[OpenApiIgnoreEnum]
        UserMustCompleteMfaActivation = 8015,

        [EnumMember]
		[OpenApiIgnoreEnum]
		HasMfaEnabled = 8016,
		#endregion

		#region Mobile app
		/// <summary>
		/// Codes the mobile app checks on answers and on its own results (status changes, tags, mileage).
		/// </summary>
		[EnumMember]
		AuthenticationError = 9000,
		/// <summary>
		/// The mobile-app codes run from 9000 to 9011 without gaps, none with ShowInSwagger.
		/// </summary>
		[EnumMember]
		InvalidStateError = 9001,
		[EnumMember]
		OpNotAllowedOnObject = 9002,
		[EnumMember]
		OpNotAllowedOfCaller = 9003,
		[EnumMember]
		MissionUpdateStatus_InvalidInvoicesState = 9004,
		[EnumMember]
		MissionUpdateStatus_InvalidBankAccount = 9005,
		[EnumMember]
		TagAssignmentUnauthorized = 9006,
		[EnumMember]
		TagAssignmentFailure = 9007,
		[EnumMember]
		NoDataToDisplay = 9008,
		[EnumMember]
		GoogleMapNotActivated = 9009,
		[EnumMember]
		ErrorInvalidEquation = 9010,
		[EnumMember]
		ErrorCheckMileageConfiguration = 9011,
		#endregion
		/// <summary>
		/// NotAllowedToDisplayMobileAttachFiles and BadCaptcha continue the 9000 numbers after the
		/// region closes.
		/// </summary>
		[EnumMember]
		NotAllowedToDisplayMobileAttachFiles = 9012,
		[EnumMember]
		BadCaptcha = 9013,
		/// <summary>
		/// Ok, OK, LOGIN_TEMP and ErrorConnectionInternet are aliases with the same numbers as
		/// Success, IsTemporaryLogin and NetworkError, so they compare equal to them; when several
		/// names share a number, .NET does not define which name Enum.ToString returns.
		/// </summary>
		Ok = Success,
		OK = Success,
		LOGIN_TEMP = IsTemporaryLogin,
		ErrorConnectionInternet = NetworkError,
	}
}
