/*
 * Two exception types for service calls. One is for HTTP failures: it carries the URL, an optional
 * status and the raw body, and classifies the status for retry decisions. The other is for export
 * failures and carries a result code.
 */
using System;
using System.Net;

namespace Bratera.Service.Client
{
	public class BrateraClientException : Exception
	{
		/// <summary>
		/// Chains with every value null, so the message reads "(null)" and CanRetry is true.
		/// </summary>
		public BrateraClientException() : this(null, null, null, null) { }

		public BrateraClientException(string fullUrl, HttpStatusCode? statusCode, System.Exception innerException = null, byte[] rawResponse = null) : base("An exception was throws by BrateraClient, with StatusCode = " + (statusCode == null ? "(null)" : statusCode.Value.ToString()), innerException)
		{
			this.StatusCode = statusCode;
			this.FullUrl = fullUrl;
			this.RawResponse = rawResponse;
		}

		public HttpStatusCode? StatusCode
		{
			get;
			private set;
		}

		public string FullUrl
		{
			get;
			private set;
		}

		public byte[] RawResponse
		{
			get;
			set;
		}

		/// <summary>
		/// A null status, as when no HTTP status was recorded, counts as retryable, and so does
		/// BadRequest; every status in IsServiceError or IsTimeOut is also in this set.
		/// </summary>
		public bool CanRetry => this.StatusCode == HttpStatusCode.InternalServerError || this.StatusCode == HttpStatusCode.ServiceUnavailable ||
								this.StatusCode == HttpStatusCode.BadRequest || this.StatusCode == HttpStatusCode.BadGateway ||
								this.StatusCode == HttpStatusCode.GatewayTimeout || this.StatusCode == HttpStatusCode.RequestTimeout ||
								this.StatusCode == null;

		public bool IsServiceError => this.StatusCode == HttpStatusCode.BadRequest || this.StatusCode == HttpStatusCode.InternalServerError || this.StatusCode == HttpStatusCode.ServiceUnavailable;

		public bool IsTimeOut => this.StatusCode == HttpStatusCode.GatewayTimeout || this.StatusCode == HttpStatusCode.RequestTimeout || this.StatusCode == HttpStatusCode.BadGateway;
	}

	public class ExportException : Exception
	{
		/// <summary>
		/// The {0} placeholder receives the result code when formatted.
		/// </summary>
		public const string ExportExceptionMessage = "An exception was throws by Export, with ResultCode = {0}";

		public ResultCodeEnum ResultCode
		{
			get;
			set;
		}

		/// <summary>
		/// The message embeds the enum name of the result code, which is also stored in the
		/// ResultCode property.
		/// </summary>
		public ExportException(ResultCodeEnum resultCode) : base(string.Format(ExportExceptionMessage, resultCode)) { this.ResultCode = resultCode; }
	}
}
