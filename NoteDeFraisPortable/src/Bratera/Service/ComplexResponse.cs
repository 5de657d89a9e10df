/*
 * Wraps a list of sub-responses under one overall result code and message. The code can be given
 * or derived from how many sub-responses succeeded. The static factories build the response, pick
 * a default message key and then pass it through Localized, which rewrites the messages and
 * details of the response and each sub-response in place. The non-generic class forwards to the
 * generic factories so callers can let the type argument be inferred.
 */
using Bratera.Service.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Bratera.Service
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ComplexResponse<T> : BaseResponse
        where T : IBaseResponse
    {
        [JsonConstructor]
        public ComplexResponse()
        {
        }
        public ComplexResponse(ResultCodeEnum code, string message, IEnumerable<T> subResponses) : base(code, message, null)
        {
            // Copies the sequence into a new list so it is enumerated once; null stays null.
            SubResponses = subResponses != null ? subResponses.ToList() : null;
        }

        /// <summary>
        /// Unlike the other constructor, this one derives the result code from the sub-responses.
        /// </summary>
        public ComplexResponse(string message, IEnumerable<T> subResponses)
        {
            UserMessage = message;
            SubResponses = subResponses != null ? subResponses.ToList() : null;
            ResultCode = GetResultCode(SubResponses);
        }

        [DataMember]
        public List<T> SubResponses
        {
            get;
            set;
        }

        /// <summary>
        /// Null or empty input yields Success, because All is true for an empty sequence; for three
        /// sub-responses with one success the result is PartialSuccess, and with none it is Failed.
        /// </summary>
        private static ResultCodeEnum GetResultCode(IEnumerable<T> subResponses)
        {
            if (subResponses == null)
            {
                return ResultCodeEnum.Success;
            }
            else if (subResponses.All(response => response.IsSuccess()))
            {
                return ResultCodeEnum.Success;
            }
            else if (subResponses.Any(response => response.IsSuccess()))
            {
                return ResultCodeEnum.PartialSuccess;
            }
            else
            {
                return ResultCodeEnum.Failed;
            }
        }
		
		public static ComplexResponse<T> FromSubResponses(IEnumerable<T> subResponses, ILocalizer localizer = null, ResultCodeEnum? code = null, string userMessage = null)
		{
			if (!code.HasValue)
				code = GetResultCode(subResponses);
			// Partial success still gets the success message key; any other non-success code,
			// including one passed in explicitly, gets the failure key.
			if (userMessage == null)
				userMessage = code == ResultCodeEnum.Success || code == ResultCodeEnum.PartialSuccess ? "generic.operation.success" : "generic.operation.failed";

			return new ComplexResponse<T>(code.Value, userMessage, subResponses).Localized(localizer);
		}

		public static ComplexResponse<T> FromCode(ResultCodeEnum code, ILocalizer localizer = null, string userMessage = "generic.operation.success")
		{
			return new ComplexResponse<T>(code, userMessage, null).Localized(localizer);
		}

		/// <summary>
		/// Hides the base FromException so the result is typed as ComplexResponse&lt;T&gt;; the
		/// exception message becomes the user message, which Localized then passes to the
		/// localizer.
		/// </summary>
		public static new ComplexResponse<T> FromException(Exception ex, ILocalizer localizer = null, ResultCodeEnum? code = null)
		{
			return FromCode(code ?? GetResultCodeFromException(ex), localizer, userMessage: ex.Message ?? "generic.operation.failed");
		}
	}

	public static class ComplexResponse
	{
		public static ComplexResponse<T> FromSubResponses<T>(IEnumerable<T> subResponses, ILocalizer localizer, ResultCodeEnum? code = null, string userMessage = null)
			where T : IBaseResponse
		{
			return ComplexResponse<T>.FromSubResponses(subResponses, localizer, code, userMessage);
		}

		public static ComplexResponse<T> FromCode<T>(ResultCodeEnum code, ILocalizer localizer = null, string userMessage = "generic.operation.success")
			where T : IBaseResponse
		{
			return ComplexResponse<T>.FromCode(code, localizer, userMessage);
		}

		public static ComplexResponse<T> FromException<T>(Exception ex, ILocalizer localizer = null, ResultCodeEnum? code = null)
			where T : IBaseResponse
		{
			return ComplexResponse<T>.FromException(ex, localizer, code);
		}

		/// <summary>
		/// Mutates the given response and returns the same instance; with no localizer nothing
		/// changes.
		/// </summary>
		public static ComplexResponse<T> Localized<T>(this ComplexResponse<T> response, ILocalizer localizer) where T : IBaseResponse
		{
			if (localizer == null)
				return response;

			response.UserMessage = localizer.GetLocalizedString(response.UserMessage);
			response.Details = localizer.GetLocalizedString(response.Details);

			if (response.SubResponses != null)
				foreach (var subResponse in response.SubResponses)
				{
					subResponse.UserMessage = localizer.GetLocalizedString(subResponse.UserMessage);
					subResponse.Details = localizer.GetLocalizedString(subResponse.Details);
				}

			return response;
		}
	}
}
