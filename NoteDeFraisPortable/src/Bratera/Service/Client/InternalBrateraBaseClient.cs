using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Bratera.Service.Client
{
	/// <summary>
	/// Internal client for Bratera client
	/// External client can't autenticate
	/// </summary>
	public interface InternalBrateraBaseClient
	{
		/// <summary>
		/// Http UserAgent header.
		/// Must be setted before login.
		/// Usually filled out by authenticate url
		/// </summary>
		string UserAgentHeader { get; set; }

		/// <summary>
		/// Service base url
		/// Http base url
		/// </summary>
		string BaseUrl { get; }

		#region HTTP

		/// <summary>
		/// The raw response bytes are turned into T by the deserializer; a null timeout or auth
		/// header keeps the client defaults.
		/// </summary>
		Task<T> CallPUT<T, I>(string url, I postObject, Func<byte[], T> deserializer, TimeSpan? overrideTimeout = null, string overrideAuthHeader = null, Dictionary<string, string> headers = null, CancellationToken cancellationToken = default)
																								where I : class;
		Task<T> CallPOST<T, I>(string url, I postObject, Func<byte[], T> deserializer, TimeSpan? overrideTimeout = null, string overrideAuthHeader = null, Dictionary<string, string> headers = null, CancellationToken cancellationToken = default)
																								where I : class;
		/// <summary>
		/// No request body; the optional headers are sent in addition to the client's own.
		/// </summary>
		Task<T> CallGET<T>(string url, Func<byte[], T> deserializer, TimeSpan? overrideTimeout = null, string overrideAuthHeader = null, Dictionary<string, string> headers = null, CancellationToken cancellationToken = default);
		/// <summary>
		/// Result is still deserialized from the response bytes, so a deserializer is required even
		/// when nothing is expected back.
		/// </summary>
		Task<T> CallDELETE<T>(string url, Func<byte[], T> deserializer, TimeSpan? overrideTimeout = null, string overrideAuthHeader = null, Dictionary<string, string> headers = null, CancellationToken cancellationToken = default);
		/// <summary>
		/// Asks the service which environment it runs in.
		/// </summary>
		Task<string> GetServiceEnvironment();
		/// <summary>
		/// Returns the value of the named response header from the service.
		/// </summary>
		Task<string> GetServiceResponseHeader(string header);
		#endregion
	}
}
