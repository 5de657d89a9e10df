using Bratera.Service.Common;
using Bratera.Service.Common.Exceptions;
using Bratera.Service.Common.Exceptions.Auth;
using Bratera.Service.Common.Exceptions.Payment;
using Bratera.Service.Common.Requests;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Bratera.Service
{
    /// <summary>
    /// All response types share this data contract namespace, so changing it breaks existing
    /// serialized clients that expect it.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BaseResponse : IBaseResponse, IWithResultCode
    {
        [DataMember]
        public ResultCodeEnum ResultCode { get; set; }

        [DataMember]
        public string UserMessage { get; set; }

        [DataMember]
        public string Details { get; set; }

        /// <summary>
        /// Stores the message as given; it is treated as a translation key only when a localizer is
        /// later applied through Localized.
        /// </summary>
        public BaseResponse(ResultCodeEnum code, string message = null, string details = null)
        {
            this.ResultCode = code;
            this.UserMessage = message;
            this.Details = details;
        }

        public BaseResponse()
        {
        }

        /// <summary>
        /// These flags are computed from ResultCode and carry no DataMember, so they are not part
        /// of the serialized contract.
        /// </summary>
        public bool IsSuccess => IWithResultCodeExtensions.IsSuccess(this);

        public bool IsFailed => IWithResultCodeExtensions.IsFailed(this);

        public bool IsPartialSuccess => IWithResultCodeExtensions.IsPartialSuccess(this);

        public bool IsPotentialBot => IWithResultCodeExtensions.IsPotentialBot(this);

        public bool IsInvalidCodeForPotentialBot => IWithResultCodeExtensions.IsInvalidCodeForPotentialBot(this);


        /// <summary>
        /// Returns the generic form so callers keep the typed ResultItem; the default message key
        /// is the success key even when a failure code is passed.
        /// </summary>
        public static BaseResponse<T> FromResult<T>(T resultItem, ILocalizer localizer = null, ResultCodeEnum code = ResultCodeEnum.Success, string userMessage = "generic.operation.success", string details = null)
            where T : class
        {
            return new BaseResponse<T>(code, userMessage, details, resultItem).Localized(localizer);
        }

        /// <summary>
        /// FromCode provides an easy way to produce a baseReponse from a result code.
        /// We will manage associations from code to default message here, to be safe as any other language provider if any.
        /// </summary>
        /// <param name="code">The result code you need to use to create the base response.</param>
        /// <param name="localizer">
        /// The localizer to use to translate user messages.
        /// Note that GetLocalizedString itself is resilient to nulls and will return the same message if message have no trace of existing localization.
        /// </param>
        /// <param name="userMessage">The translation key to use for the User message.</param>
        /// <param name="details">Additional technical details you wish to output.</param>
        /// <returns></returns>
        public static BaseResponse FromCode(ResultCodeEnum code, ILocalizer localizer = null, string userMessage = null, string details = null)
        {
            // The default userMessage is null, so omitting it picks the code's default key.
            if (string.IsNullOrEmpty(userMessage))
            {
                // When the code has no entry in the table, TryGetValue sets userMessage to null
                // and the response carries no message.
                DefaultUserMessages.TryGetValue(code, out userMessage);
            }
            return new BaseResponse(code, userMessage, details).Localized(localizer);
        }
        /// <summary>
        /// Success method will return a baseReponse with the success result code and optional message / details strings.
        /// We will manage associations from code to default message here, to be safe as any other language provider if any.
        /// </summary>
        /// <param name="localizer">
        /// The localizer to use to translate user messages.
        /// Note that GetLocalizedString itself is resilient to nulls and will return the same message if message have no trace of existing localization.
        /// </param>
        /// <param name="userMessage">The optional message you wish to output. Will use default online message if not provided.</param>
        /// <param name="details">The optional details you wish to output.</param>
        /// <returns></returns>
        public static BaseResponse Success(ILocalizer localizer = null, string userMessage = "generic.operation.success", string details = null)
        {
            return new BaseResponse(ResultCodeEnum.Success, userMessage, details).Localized(localizer);
        }
        /// <summary>
        /// Failed method will return a baseReponse with the failed result code and optional message / details strings.
        /// We will manage associations from code to default message here, to be safe as any other language provider if any.
        /// </summary>
        /// <param name="localizer">
        /// The localizer to use to translate user messages.
        /// Note that GetLocalizedString itself is resilient to nulls and will return the same message if message have no trace of existing localization.
        /// </param>
        /// <param name="userMessage">The optional message you wish to output. Will use default online message if not provided.</param>
        /// <param name="details">The optional details you wish to output.</param>
        /// <returns></returns>
        public static BaseResponse<T> Failed<T>(ILocalizer localizer = null, string userMessage = "generic.operation.failed", string details = null)
            where T : class
        {
            // Unlike FromCode, this does not consult DefaultUserMessages; passing null leaves
            // UserMessage null.
            return new BaseResponse<T>(ResultCodeEnum.Failed, userMessage, details).Localized(localizer);
        }

        /// <summary>
        /// FromException provides a way to create a baseResponse out of an exception, where you can provide both the result code and message to use.
        /// Exception stacktrace won't be shown: NotAllowedException is used to display messages in front end directly.
        /// </summary>
        /// <param name="ex"> The exception to convert to a base reponse.</param>
        /// <param name="localizer">
        /// The localizer to use to translate user messages.
        /// Note that GetLocalizedString itself is resilient to nulls and will return the same message if message have no trace of existing localization.
        /// </param>
        /// <param name="code">You can force a given result code instead of inferring one from the exception type.</param>
        /// <param name="details">The optional details you wish to output.</param>
        /// <returns></returns>
        [Obsolete("Avoid catching basic exceptions to create baseReponses, catch BrateraException instead of Exception.")]
        public static BaseResponse FromException(Exception ex, ILocalizer localizer = null, ResultCodeEnum? code = null, string details = null)
        {
            // Details are not taken from a BrateraException here; the generic overload in
            // BaseResponse<T> does that when details is null.
            return new BaseResponse(code ?? GetResultCodeFromException(ex), ex.Message ?? "generic.operation.failed", details).Localized(localizer);
        }

        /// <summary>
        /// FromException provides a way to create a baseResponse out of an exception, where you can provide both the result code and message to use.
        /// Exception stacktrace won't be shown: NotAllowedException is used to display messages in front end directly.
        /// </summary>
        /// <param name="ex"> The exception to convert to a base reponse.</param>
        /// <param name="localizer">
        /// The localizer to use to translate user messages.
        /// Note that GetLocalizedString itself is resilient to nulls and will return the same message if message have no trace of existing localization.
        /// </param>
        /// <param name="code">You can force a given result code instead of inferring one from the exception type.</param>
        /// <param name="details">The optional details you wish to output.</param>
        /// <returns></returns>
        public static BaseResponse<T> FromException<T>(Exception ex, ILocalizer localizer = null, ResultCodeEnum? code = null, string details = null)
            where T : class
        {
            return new BaseResponse<T>(code ?? GetResultCodeFromException(ex), ex.Message ?? "generic.operation.failed", details).Localized(localizer);
        }

        /// <summary>
        /// FromException provides a way to create a baseResponse out of an exception, where you can provide both the result code and message to use.
        /// Exception stacktrace won't be shown: NotAllowedException is used to display messages in front end directly.
        /// </summary>
        /// <param name="ex"> The exception to convert to a base reponse.</param>
        /// <param name="localizer">
        /// The localizer to use to translate user messages.
        /// Note that GetLocalizedString itself is resilient to nulls and will return the same message if message have no trace of existing localization.
        /// </param>
        /// <returns></returns>
        public static BaseResponse FromException(BrateraException ex, ILocalizer localizer)
        {
            // This overload always takes the details from the exception itself and has no code
            // override.
            return new BaseResponse(GetResultCodeFromException(ex), ex.Message ?? "generic.operation.failed", ex.Details).Localized(localizer);
        }

        /// <summary>
        /// A simple method that translate exceptions to result codes.
        /// </summary>
        /// <param name="ex">The exception you wish to obtain the result code from.</param>
        /// <returns></returns>
        public static ResultCodeEnum GetResultCodeFromException(Exception ex)
        {
            // Checks run in order and the first match wins, so a type that derives from two listed
            // types maps to the earlier one. Move a more specific type above its base type if both
            // are listed.
            if (ex is NotAllowedException) return ResultCodeEnum.NotAllowed;
            if (ex is ExternalUserNotAllowedException) return ResultCodeEnum.ExternalUserNotAllowed;
            if (ex is NotFoundException) return ResultCodeEnum.NotFound;
            // This runs before ArgumentException and the others, so any exception that derives
            // from InvalidOperationException maps to Failed.
            if (ex is InvalidOperationException) return ResultCodeEnum.Failed;
            if (ex is AlreadyExistsException) return ResultCodeEnum.AlreadyExists;
            // ArgumentNullException and ArgumentOutOfRangeException derive from ArgumentException
            // and therefore also map to BadRequest.
            if (ex is ArgumentException || ex is BadRequestException) return ResultCodeEnum.BadRequest;
            if (ex is AccessDeniedException) return ResultCodeEnum.AccessDenied;
            if (ex is NotAdminException) return ResultCodeEnum.NotAdmin;
            if (ex is InvalidArgumentException) return ResultCodeEnum.InvalidArgument;
            if (ex is BrateraCardNotFoundException) return ResultCodeEnum.BrateraCardNotFound;
            if (ex is PinNotReadyException) return ResultCodeEnum.PhysicalCardPinNotReady;
            if (ex is PhysicalCardExistsException) return ResultCodeEnum.PhysicalCardExists;
            if (ex is SwanAccountNotFoundException) return ResultCodeEnum.SwanAccountNotFound;
            if (ex is InvalidPaymentRoleException) return ResultCodeEnum.InvalidPaymentRole;
            if (ex is BankingAccountNameExistsException) return ResultCodeEnum.BankingAccountNameExists;
            // Any unlisted exception, including a null ex, falls back to Failed.
            return ResultCodeEnum.Failed;
        }

        /// <summary>
        /// Fallback translation keys used by FromCode only when no message is supplied; codes
        /// missing from this table yield a null message.
        /// </summary>
        protected static Dictionary<ResultCodeEnum, string> DefaultUserMessages = new Dictionary<ResultCodeEnum, string>
        {
            {ResultCodeEnum.Failed, "generic.operation.failed"},
            {ResultCodeEnum.NotAllowed, "generic.operation.notAllowed"},
            {ResultCodeEnum.InvalidData, "generic.invalidInput"},
            {ResultCodeEnum.Success, "generic.operation.success"}
        };
    }

    /// <summary>
    /// The generic response repeats the same contract namespace so that it stays wire-compatible
    /// with the base type.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BaseResponse<T> : BaseResponse where T : class
    {
        public BaseResponse()
        {

        }

        /// <summary>
        /// The resultItem comes last and is optional, so a failure response can be built with only
        /// a code and a message.
        /// </summary>
        public BaseResponse(ResultCodeEnum code, string message = null, string details = null, T resultItem = null)
            : base(code, message, details)
        {
            this.ResultItem = resultItem;
        }

        [DataMember]
        public T ResultItem { get; set; }

        /// <summary>
        /// Hides the base generic FromResult so that BaseResponse&lt;T&gt;.FromResult infers T from
        /// the class instead of the call.
        /// </summary>
        public static new BaseResponse<T> FromResult(T resultItem, ILocalizer localizer = null, ResultCodeEnum code = ResultCodeEnum.Success, string userMessage = "generic.operation.success", string details = null)
        {
            return new BaseResponse<T>(code, userMessage, details, resultItem).Localized(localizer);
        }

        /// <summary>
        /// FromCode provides an easy way to produce a baseReponse from a result code.
        /// We will manage associations from code to default message here, to be safe as any other language provider if any.
        /// </summary>
        /// <param name="code">The result code you need to use to create the base response.</param>
        /// <param name="localizer">
        /// The localizer to use to translate user messages.
        /// Note that GetLocalizedString itself is resilient to nulls and will return the same message if message have no trace of existing localization.
        /// </param>
        /// <param name="userMessage">The translation key to use for the User message.</param>
        /// <param name="details">Additional technical details you wish to output.</param>
        /// <returns></returns>
        public static new BaseResponse<T> FromCode(ResultCodeEnum code, ILocalizer localizer = null, string userMessage = null, string details = null, T resultItem = null)
        {
            // As in the base FromCode, the default userMessage is null, so omitting it picks the
            // code's default key.
            if (string.IsNullOrEmpty(userMessage))
            {
                DefaultUserMessages.TryGetValue(code, out userMessage);
            }
            return new BaseResponse<T>(code, userMessage, details, resultItem).Localized(localizer);
        }

        /// <summary>
        /// FromException provides a way to create a baseResponse out of an exception, where you can provide both the result code and message to use.
        /// Exception stacktrace won't be shown: NotAllowedException is used to display messages in front end directly.
        /// </summary>
        /// <param name="ex"> The exception to convert to a base reponse.</param>
        /// <param name="localizer">
        /// The localizer to use to translate user messages.
        /// Note that GetLocalizedString itself is resilient to nulls and will return the same message if message have no trace of existing localization.
        /// </param>
        /// <param name="code">You can force a given result code instead of inferring one from the exception type.</param>
        /// <param name="details">The optional details you wish to output. Will fallback to underlying exception custom details if not provided.</param>
        /// <returns></returns>
        [Obsolete("Avoid catching basic exceptions to create baseReponses, catch BrateraException instead of Exception.")]
        public static new BaseResponse<T> FromException(Exception ex, ILocalizer localizer = null, ResultCodeEnum? code = null, string details = null)
        {
            // Details passed explicitly take precedence; the exception's own Details are used only
            // when details is null.
            if (details == null && ex is global::Bratera.Service.Common.Exceptions.BrateraException brateraException)
            {
                details = brateraException.Details;
            }
            return new BaseResponse<T>(code ?? GetResultCodeFromException(ex), ex.Message ?? "generic.operation.failed", details).Localized(localizer);
        }

        /// <summary>
        /// FromException provides a way to create a baseResponse out of an exception, where you can provide both the result code and message to use.
        /// Exception stacktrace won't be shown: NotAllowedException is used to display messages in front end directly.
        /// </summary>
        /// <param name="ex"> The exception to convert to a base reponse.</param>
        /// <param name="localizer">
        /// The localizer to use to translate user messages.
        /// Note that GetLocalizedString itself is resilient to nulls and will return the same message if message have no trace of existing localization.
        /// </param>
        /// <returns></returns>
        public static BaseResponse<T> FromException(BrateraException ex, ILocalizer localizer)
        {
            // The Details come from the exception, and the result code is always inferred from the
            // exception type.
            return new BaseResponse<T>(GetResultCodeFromException(ex), ex.Message ?? "generic.operation.failed", ex.Details).Localized(localizer);
        }
    }

    /// <summary>
    /// This class represents a base reponse for primitive types such as bool or int.
    /// As generic parameters with primitive types serialization is not supported by WCV channels.
    /// </summary>
    /// <typeparam name="T">A base response with a primitive parameter. Only int, bool and other primitive types are allowed.</typeparam>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PrimitiveBaseResponse<T> : BaseResponse where T : struct
    {
        public PrimitiveBaseResponse()
        {

        }

        public PrimitiveBaseResponse(ResultCodeEnum code, T resultItem, string message = null, string details = null)
            : base(code, message, details)
        {
            this.ResultItem = resultItem;
        }

        [DataMember]
        public T ResultItem { get; set; }
    }

    /// <summary>
    /// This class repeats the shared contract namespace so that Count is serialized alongside the
    /// base members.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CountResponse : BaseResponse
    {
        [DataMember]
        public int Count { get; private set; }

        public CountResponse(int count, ResultCodeEnum resultCode, string message = null, string details = null)
          : base(resultCode, message, details)
        {
            this.Count = count;
        }


        public CountResponse()
        {
        }
    }

    public static class IBaseResponseExtensions
    {
        /// <summary>
        /// Overwrites UserMessage and Details in place with their translations and returns the same
        /// instance for chaining. A null localizer leaves both untouched.
        /// </summary>
        public static TResponse Localized<TResponse>(this TResponse response, ILocalizer localizer)
            where TResponse : IBaseResponse
        {
            if (localizer == null) return response;

            response.UserMessage = localizer.GetLocalizedString(response.UserMessage);
            response.Details = localizer.GetLocalizedString(response.Details);
            return response;
        }
    }

    public static class IWithResultCodeExtensions
    {
        public static bool IsSuccess(this IWithResultCode response) => response.ResultCode == ResultCodeEnum.Success;
        public static bool IsFailed(this IWithResultCode response) => response.ResultCode == ResultCodeEnum.Failed;
        public static bool IsPartialSuccess(this IWithResultCode response) => response.ResultCode == ResultCodeEnum.PartialSuccess;
        public static bool IsPotentialBot(this IWithResultCode response) => response.ResultCode == ResultCodeEnum.PotentialBot;
        public static bool IsInvalidCodeForPotentialBot(this IWithResultCode response) => response.ResultCode == ResultCodeEnum.PotentialBotValidationCodeFailed;
    }
}
