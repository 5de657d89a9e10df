/*
 * Builds response envelopes for paged lists and the relative query-string URLs the client uses to
 * upload images, payment receipts and vehicle registration documents. ListAndPagesCountResponse<T>
 * adds a list, a page count and a total count to BaseResponse; its factory methods set the result
 * code and message and then pass the object through Localized. The non-generic static class
 * forwards to the generic one so that T can be inferred from the arguments. Each URL builder
 * formats a fixed path and query template with the invariant culture. Several then append GPS data
 * through GetUploadUrl, and finally add the invoice use type through AddInvoiceUseTypeToUploadUrl.
 * ClientHelpers also decodes UTF-8 byte arrays, derives blob names from image ids and checks mail
 * addresses against fixed SSO rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Text;
using System.Globalization;
using Bratera.Service.Common;
using System.Runtime.Serialization;

using Newtonsoft.Json;

namespace Bratera.Service.Client
{
	/// <summary>
	/// Only the members marked DataMember below are added to the contract by this class; the result
	/// code, message and details come from BaseResponse.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class ListAndPagesCountResponse<T> : BaseResponse, NoteDeFraisPortable.WebService.Api.Interfaces.IListPageAndCountPublicAPI<T>
	{
		/// <summary>
		/// May be null, as in error responses built by FromCode, FromException or the short
		/// constructor.
		/// </summary>
		[DataMember]
		public List<T> List { get; set; }
		/// <summary>
		/// Number of pages of the requested size needed to hold TotalListCount items. It is 0 when
		/// no page size was supplied.
		/// </summary>
		[DataMember]
		public int PagesCount { get; set; }
		/// <summary>
		/// Size of the whole result set before paging, which can be larger than List.Count.
		/// </summary>
		[DataMember]
		public int TotalListCount { get; set; }

		/// <summary>
		/// Parameterless constructor used by the object initializers in the factories below.
		/// </summary>
		public ListAndPagesCountResponse() { }
		/// <summary>
		/// Error-style constructor: it chains to the full one with a null list and zero counts.
		/// </summary>
		public ListAndPagesCountResponse(ResultCodeEnum code, string message, string details = null) : this(code, message, null, 0, 0, details) { }
		public ListAndPagesCountResponse(ResultCodeEnum code, string message, List<T> list, int pagesCount, int totalListCount, string details = null) : base(code, message, details)
		{
			this.List = list;
			this.PagesCount = pagesCount;
			this.TotalListCount = totalListCount;
		}

		/// <summary>
		/// The code and message are set directly, with no list and zero counts. The message
		/// defaults to the success key whatever code is passed.
		/// </summary>
		public static ListAndPagesCountResponse<T> FromCode(ResultCodeEnum code, ILocalizer localizer = null, String userMessage = "generic.operation.success", String details = null)
		{
			return new ListAndPagesCountResponse<T>()
			{
				ResultCode = code,
				UserMessage = userMessage,
				List = null,
				PagesCount = 0,
				TotalListCount = 0,
				Details = details
			}.Localized(localizer);
		}

		/// <summary>
		/// Converts one page of items into a response. totalResultsCount is the full count across
		/// all pages, not the number of items in resultItems.
		/// </summary>
		public static ListAndPagesCountResponse<T> FromResults(
			IEnumerable<T> resultItems,
			NoteDeFraisPortable.WebContracts.Paging paging,
			int totalResultsCount,
			ILocalizer localizer = null,
			ResultCodeEnum code = ResultCodeEnum.Ok,
			string userMessage = "generic.operation.success")
		{
			// PagesCount is a ceiling division. For example, 45 results with PageSize 20 give (45
			// + 19) / 20 = 3 pages. A null paging object or a null PageSize yields 0 pages.
			return new ListAndPagesCountResponse<T>()
			{
				ResultCode = code,
				UserMessage = userMessage,
				List = resultItems.ToList(),
				PagesCount = (paging?.PageSize == null ? 0 : (totalResultsCount + paging.PageSize.Value - 1) / paging.PageSize.Value),
				TotalListCount = totalResultsCount
			}.Localized(localizer);
		}

		/// <summary>
		/// Wraps an unpaged list. Paging is null, so PagesCount is 0 and TotalListCount equals the
		/// list's own count.
		/// </summary>
		public static ListAndPagesCountResponse<T> FromResults(List<T> resultItems)
		{
			return ListAndPagesCountResponse<T>.FromResults(resultItems, null, resultItems.Count);
		}

		/// <summary>
		/// Uses the explicit code when given, otherwise asks BaseResponse to map the exception to a
		/// code. The exception message becomes the user message, and the response carries no list.
		/// </summary>
		public static ListAndPagesCountResponse<T> FromException(Exception ex, ILocalizer localizer = null, ResultCodeEnum? code = null, string details = null) =>
			new ListAndPagesCountResponse<T>(code ?? BaseResponse.GetResultCodeFromException(ex), ex.Message ?? "generic.operation.failed", null, 0, 0, details).Localized(localizer);
	}

	/// <summary>
	/// Non-generic companion class, so callers can write
	/// ListAndPagesCountResponse.FromResults(items, ...) and let the compiler infer T from the
	/// items.
	/// </summary>
	public static class ListAndPagesCountResponse
	{
		public static ListAndPagesCountResponse<T> FromResults<T>(
			IEnumerable<T> resultItems,
			NoteDeFraisPortable.WebContracts.Paging paging,
			int totalResultsCount,
			ILocalizer localizer = null,
			ResultCodeEnum code = ResultCodeEnum.Ok,
			string userMessage = "generic.operation.success") => ListAndPagesCountResponse<T>.FromResults(resultItems, paging, totalResultsCount, localizer, code, userMessage);
	}

	public static class ClientHelpers
	{
		// list of users with problems on SSO, used when user doesn't exist in 2.0
		public static readonly List<string> SSOExceptions = new List<string>{ "accounting.team@customer-one.example" };

		/// <summary>
		/// Reads the bytes as UTF-8 text and deserializes that text as a JSON object. With
		/// Newtonsoft, nested objects and arrays come back as JObject and JArray values rather than
		/// dictionaries and lists.
		/// </summary>
		public static Dictionary<string, object> GetObjectDictionnaryFromByteArray(byte[] array)
		{
			var b64decoded = Encoding.UTF8.GetString(array, 0, array.Length);
			return JsonConvert.DeserializeObject<Dictionary<string, Object>>(b64decoded);
		}
		/// <summary>
		/// Reads the bytes as UTF-8 text and parses it with bool.Parse. That accepts "True" or
		/// "false" in any casing, with surrounding whitespace, and throws FormatException for any
		/// other text.
		/// </summary>
		public static bool GetBoolFromByteArray(byte[] array)
		{
			var b64decoded = Encoding.UTF8.GetString(array, 0, array.Length);
			return bool.Parse(b64decoded);
		}

		/// <summary>
		/// Builds the partner upload URL. Only mail and imageName are URL-encoded. The roaming flag
		/// is false when there is no current ViewModel, so no device query is made in that case.
		/// </summary>
		public static string GetAddImageUrlForPartner(
			string mail,
			Guid? partnerId,
			object context,
			NoteDeFraisPortable.Model.GpsData gpsData,
			bool doOcr,
			bool doResize,
			string? fileType = null,
			string? imageName = null,
			bool isTest = true,
			NoteDeFraisPortable.Model.InvoiceUseType invoiceUseType = NoteDeFraisPortable.Model.InvoiceUseType.Invoice,
			NoteDeFraisPortable.Model.PhotoSource? photoSource = null)
		{
			// A null file type becomes "jpg" before it is placed in the query.
			fileType = ClientHelpers.GetFileType(fileType);
			// Null arguments such as partnerId, imageName or photoSource become empty values, and
			// booleans are written as "True"/"False". The mail and the image name are escaped.
			string uploadUrl = string.Format(CultureInfo.InvariantCulture, "partners/image/add/?mail={0}&partnerId={1}&doOcr={2}&doResize={3}&fileType={4}&imageName={5}&isRoaming={6}&photoSource={7}",
				System.Net.WebUtility.UrlEncode(mail),
				partnerId,
				doOcr,
				doResize,
				fileType,
				System.Net.WebUtility.UrlEncode(imageName),
				NoteDeFraisPortable.Model.ViewModel.Current != null && NoteDeFraisPortable.Model.ViewModel.Current.Device.GetIsRoaming(context), // isRoaming
				photoSource);
			// Appends GPS parameters when present. The invoice use type is always added after
			// them, as the last parameter.
			uploadUrl = GetUploadUrl(gpsData, uploadUrl);
			return AddInvoiceUseTypeToUploadUrl(invoiceUseType, uploadUrl);
		}
		/// <summary>
		/// Builds the user upload URL. Here photoSource and invoiceSource are written as integer
		/// values, and any null argument produces an empty value.
		/// </summary>
		public static string GetAddImageUrl(
			string userToken,
			Guid imageId,
			object context,
			NoteDeFraisPortable.Model.GpsData gpsData,
			bool doOcr,
			bool doResize,
			bool isEncrypted = false,
			string? fileType = null,
			string? imageName = null,
			Guid? missionId = null,
			NoteDeFraisPortable.Model.InvoiceUseType invoiceUseType = NoteDeFraisPortable.Model.InvoiceUseType.Invoice,
			NoteDeFraisPortable.Model.InvoiceSource invoiceSource = NoteDeFraisPortable.Model.InvoiceSource.Web,
			NoteDeFraisPortable.Model.PhotoSource? photoSource = null,
			bool isMultiPagesInvoice = false,
			string? softwareVersionName = null,
			bool? doSplit = null,
			DateTime? utcNowOverride = null,
			string? queueName = null
		)
		{
			// https://stackoverflow.com/questions/14337753/how-to-get-same-any-culture-date-locale-settings-in-both-netcf-and-desktop 
			// on en a besoin desde String.format sinon des urls sont mal formées dans des langues évoluées (en Allemagne notamment): mauvaise séparation des millièmes, etc...
			CultureInfo culture = CultureInfo.InvariantCulture;

			string uploadUrl;
			// Under the invariant culture, utcNowOverride is written with the invariant date
			// pattern. fileType is not passed through GetFileType here, so a null file type gives
			// an empty value.
			uploadUrl = String.Format(culture, "image/add/?userToken={0}&imageId={1}&doOcr={2}&doResize={3}&fileType={4}&imageName={5}&missionId={6}&isRoaming={7}&isEncrypted={8}&photoSource={9}&source={10}&isMultiPagesInvoice={11}&softwareVersionName={12}&doSplit={13}&overrideUtcNow={14}&queueName={15}",
				userToken,
				imageId,
				doOcr,
				doResize,
				fileType,
				System.Net.WebUtility.UrlEncode(imageName),
				missionId,
				NoteDeFraisPortable.Model.ViewModel.Current != null && NoteDeFraisPortable.Model.ViewModel.Current.Device.GetIsRoaming(context), // isRoaming
				isEncrypted,
				(int?)photoSource,
				(int)invoiceSource,
				isMultiPagesInvoice,
				softwareVersionName,
				doSplit,
				utcNowOverride,
				queueName);
			uploadUrl = GetUploadUrl(gpsData, uploadUrl);
			return AddInvoiceUseTypeToUploadUrl(invoiceUseType, uploadUrl);
		}
		/// <summary>
		/// Registration uploads carry no GPS data and no invoice use type, so the formatted string
		/// is returned unchanged.
		/// </summary>
		public static string GetAddVehicleRegistrationImageUrl(
			string userToken,
			Guid vehicleId,
			string? imageName = null,
			bool isViewAdminProVehicle = false
		)
		{
			CultureInfo culture = CultureInfo.InvariantCulture;
			string uploadUrl = String.Format(culture, "vehicleRegistration/add/?userToken={0}&vehicleId={1}&imageName={2}&isViewAdminProVehicle={3}",
				userToken,
				vehicleId,
				System.Net.WebUtility.UrlEncode(imageName),
				isViewAdminProVehicle);
			return uploadUrl;
		}

		/// <summary>
		/// Builds the company upload URL, which is authenticated by a partner token and a
		/// companyId. Unlike the userToken overload, photoSource and invoiceSource are not cast
		/// here, so String.Format writes their enum names.
		/// </summary>
		public static string GetAddImageUrl(
			string userToken,
			Guid companyId,
			Guid imageId,
			object context,
			NoteDeFraisPortable.Model.GpsData gpsData,
			bool doOcr,
			bool doResize,
			string? fileType = null,
			string? imageName = null,
			Guid? missionId = null,
			NoteDeFraisPortable.Model.InvoiceUseType invoiceUseType = NoteDeFraisPortable.Model.InvoiceUseType.Invoice,
			NoteDeFraisPortable.Model.InvoiceSource invoiceSource = NoteDeFraisPortable.Model.InvoiceSource.Web,
			NoteDeFraisPortable.Model.PhotoSource? photoSource = null)
		{
			CultureInfo culture = CultureInfo.InvariantCulture;

			// https://stackoverflow.com/questions/14337753/how-to-get-same-any-culture-date-locale-settings-in-both-netcf-and-desktop 
			// on en a besoin desde String.format sinon des urls sont mal formées dans des langues évoluées (en Allemagne notamment): mauvaise séparation des millièmes, etc...

			string uploadUrl = "image/add/?partnerUserToken={0}&companyId={1}&imageId={2}&doOcr={3}&doResize={4}&fileType={5}&imageName={6}&missionId={7}&isRoaming={8}&photoSource={9}&source={10}";
			// GetFileType is applied inline, so a null file type is sent as "jpg".
			uploadUrl = String.Format(culture, uploadUrl,
				userToken,
				companyId,
				imageId,
				doOcr,
				doResize,
				ClientHelpers.GetFileType(fileType),
				System.Net.WebUtility.UrlEncode(imageName),
				missionId,
				NoteDeFraisPortable.Model.ViewModel.Current != null && NoteDeFraisPortable.Model.ViewModel.Current.Device.GetIsRoaming(context), // isRoaming
				photoSource,
				invoiceSource);
			uploadUrl = GetUploadUrl(gpsData, uploadUrl);
			return AddInvoiceUseTypeToUploadUrl(invoiceUseType, uploadUrl);
		}
		/// <param name="doSplit">Optionnel / param sendué / alimenté seulement par les tests de non régression</param>
		public static string GetAddPaymentReceiptUrl(
			string userToken,
			Guid imageId,
			string imageName,
			NoteDeFraisPortable.Model.GpsData gpsData,
			bool doResize,
			string? fileType = null,
			Guid? missionId = null,
			NoteDeFraisPortable.Model.InvoiceSource invoiceSource = NoteDeFraisPortable.Model.InvoiceSource.Web,
			string? softwareVersionName = null,
			NoteDeFraisPortable.Model.PhotoSource? photoSource = null,
			bool? doSplit = null)
		{
			// fileType is inserted as given, with no "jpg" default. Source and photo source are
			// written as integers, and a null doSplit leaves an empty value.
			CultureInfo culture = CultureInfo.InvariantCulture;

			// https://stackoverflow.com/questions/14337753/how-to-get-same-any-culture-date-locale-settings-in-both-netcf-and-desktop 
			// on en a besoin desde String.format sinon des urls sont mal formées dans des langues évoluées (en Allemagne notamment): mauvaise séparation des millièmes, etc...

			string uploadUrl = "paymentReceipt/add/?userToken={0}&invoiceId={1}&imageName={2}&doResize={3}&source={4}&photoSource={5}&doSplit={6}&fileType={7}&missionId={8}&softwareVersionName={9}";

			uploadUrl = String.Format(culture, uploadUrl,
				userToken,
				imageId,
				System.Net.WebUtility.UrlEncode(imageName),
				doResize,
				(int)invoiceSource,
				(int?)photoSource,
				doSplit,
				fileType,
				missionId,
				softwareVersionName);

			// No invoice use type or GPS parameters are appended to this URL.
			return uploadUrl;
		}

		/// <summary>
		/// Url servant à créer une facture pour l'api
		/// Soit clientName soit merchantName doivent être renseignés
		/// </summary>
		public static string GetAddImageForApiUrl(
				string userCountryCode,
				string userLanguage,
				string? fileType,
				string callerIp,
				string gpsLat,
				string gpsLong,
				string gpsAlt,
				string? clientName,
				string? merchantName,
				bool isTest,
				string? webhook,
				bool? doSplit,
				string? externalId,
				NoteDeFraisPortable.Model.InvoiceUseType invoiceUseType = NoteDeFraisPortable.Model.InvoiceUseType.Invoice)
		{
			// Defaults the file type to "jpg". The GPS values arrive as ready-made strings and go
			// straight into the template instead of going through GetUploadUrl.
			fileType = GetFileType(fileType);
			// clientName, merchantName, webhook and the GPS strings are inserted without URL
			// encoding.
			string uploadUrl = string.Format(CultureInfo.InvariantCulture, "api/fastsnap/?&userCountryCode={0}&userLanguage={1}&fileType={2}&callerIp={3}&gpsLat={4}&gpsLong={5}&gpsAlt={6}&clientName={7}&merchantName={8}&isTest={9}&webhook={10}&externalId={12}",
				userCountryCode,
				userLanguage,
				fileType,
				callerIp,
				gpsLat,
				gpsLong,
				gpsAlt,
				clientName,           // id Partenaire ?? - A remplir obligatoirement
				merchantName,
				isTest,
				webhook,
				doSplit,
				externalId
			);

			// The invoice use type is appended as its integer value at the end of the query.
			return AddInvoiceUseTypeToUploadUrl(invoiceUseType, uploadUrl);
		}
		/// <summary>
		/// Same query as GetAddImageForApiUrl, but posted under the beta path.
		/// </summary>
		public static string GetAddImageForApiBetaUrl(
			string userCountryCode,
			string userLanguage,
			string? fileType,
			string callerIp,
			string gpsLat,
			string gpsLong,
			string gpsAlt,
			string? clientName,
			string? merchantName,
			bool isTest,
			string? webhook,
			bool? doSplit,
			string? externalId,
			NoteDeFraisPortable.Model.InvoiceUseType invoiceUseType = NoteDeFraisPortable.Model.InvoiceUseType.Invoice)
		{
			fileType = GetFileType(fileType);
			string uploadUrl = string.Format(CultureInfo.InvariantCulture, "api/fastsnap/beta/?&userCountryCode={0}&userLanguage={1}&fileType={2}&callerIp={3}&gpsLat={4}&gpsLong={5}&gpsAlt={6}&clientName={7}&merchantName={8}&isTest={9}&webhook={10}&externalId={12}",
				userCountryCode,
				userLanguage,
				fileType,
				callerIp,
				gpsLat,
				gpsLong,
				gpsAlt,
				clientName,           // id Partenaire ?? - A remplir obligatoirement
				merchantName,
				isTest,
				webhook,
				doSplit,
				externalId
			);

			// The invoice use type is appended last, as in the non-beta builder.
			return AddInvoiceUseTypeToUploadUrl(invoiceUseType, uploadUrl);
		}


		/// <summary>
		/// Url servant à créer une facture pour l'api
		/// Soit clientName soit merchantName doivent être renseignés
		/// </summary>
		public static string GetAddImageForApiV2Url(
				string userCountryCode,
				string userLanguage,
				string? fileType,
				string callerIp,
				string gpsLat,
				string gpsLong,
				string gpsAlt,
				string? clientName,
				string? merchantName,
				bool isTest,
				string webhook,
				bool? doSplit,
				string externalId,
				NoteDeFraisPortable.Model.InvoiceUseType invoiceUseType = NoteDeFraisPortable.Model.InvoiceUseType.Invoice)
		{
			fileType = GetFileType(fileType);
			// The V2 template also places doSplit at index 11. A null doSplit is written as an
			// empty value.
			string uploadUrl = string.Format(CultureInfo.InvariantCulture, "api/fastsnapV2/?&userCountryCode={0}&userLanguage={1}&fileType={2}&callerIp={3}&gpsLat={4}&gpsLong={5}&gpsAlt={6}&clientName={7}&merchantName={8}&isTest={9}&webhook={10}&doSplit={11}&externalId={12}",
				userCountryCode,
				userLanguage,
				fileType,
				callerIp,
				gpsLat,
				gpsLong,
				gpsAlt,
				clientName,           // id Partenaire ?? - A remplir obligatoirement
				merchantName,
				isTest,
				webhook,
				doSplit,
				externalId
			);

			return AddInvoiceUseTypeToUploadUrl(invoiceUseType, uploadUrl);
		}


		/// <summary>
		/// Same query as GetAddImageForApiV2Url, under the V2 beta path.
		/// </summary>
		public static string GetAddImageForApiBetaV2Url(
			string userCountryCode,
			string userLanguage,
			string? fileType,
			string callerIp,
			string gpsLat,
			string gpsLong,
			string gpsAlt,
			string? clientName,
			string? merchantName,
			bool isTest,
			string webhook,
			bool? doSplit,
			string externalId,
			NoteDeFraisPortable.Model.InvoiceUseType invoiceUseType = NoteDeFraisPortable.Model.InvoiceUseType.Invoice)
		{
			fileType = GetFileType(fileType);
			string uploadUrl = string.Format(CultureInfo.InvariantCulture, "api/fastsnapV2/beta/?&userCountryCode={0}&userLanguage={1}&fileType={2}&callerIp={3}&gpsLat={4}&gpsLong={5}&gpsAlt={6}&clientName={7}&merchantName={8}&isTest={9}&webhook={10}&doSplit={11}&externalId={12}",
				userCountryCode,
				userLanguage,
				fileType,
				callerIp,
				gpsLat,
				gpsLong,
				gpsAlt,
				clientName,           // id Partenaire ?? - A remplir obligatoirement
				merchantName,
				isTest,
				webhook,
				doSplit,
				externalId
			);

			return AddInvoiceUseTypeToUploadUrl(invoiceUseType, uploadUrl);
		}

		/// <summary>
		/// Only null is replaced by "jpg". An empty string or any other value is passed through
		/// unchanged.
		/// </summary>
		public static string GetFileType(string? fileType)
		{
			if (fileType == null)
				return "jpg";

			return fileType;
		}

		/// <summary>
		/// Appends latitude, longitude and altitude formatted with the invariant culture, so
		/// decimals use '.' in every locale. Otherwise a comma could split the query value.
		/// </summary>
		private static string GetUploadUrl(NoteDeFraisPortable.Model.GpsData gpsData, string uploadUrl)
		{
			// si on ne donne pas les données de position GPS, on demandera à Google de se geolocaliser en fonction de l'ip du serveur
			if (gpsData != null)
				uploadUrl += string.Format(CultureInfo.InvariantCulture, "&gpsLat={0}&gpsLong={1}&gpsAlt={2}", gpsData.Latitude, gpsData.Longitude, gpsData.Altitude);

			return uploadUrl;
		}

		/// <summary>
		/// The enum is written as its numeric value, for example "&amp;invoiceUseType=0" for the
		/// enum member whose value is 0.
		/// </summary>
		private static string AddInvoiceUseTypeToUploadUrl(NoteDeFraisPortable.Model.InvoiceUseType invoiceUseType, string uploadUrl)
		{
			uploadUrl += string.Format(CultureInfo.InvariantCulture, "&invoiceUseType={0}", (int)invoiceUseType);
			return uploadUrl;
		}


		/// <summary>
		/// Builds a blob name by joining the id in its default hyphenated form, an optional
		/// language mark and a suffix chosen by the source type. For example, a PDF with language
		/// "en" gives "{id}en-pdf".
		/// </summary>
		public static string GetImageIdAsString(Guid imageId, NoteDeFraisPortable.Model.BlobSourceType blobSourceType, string? invoiceTranslatedLanguage = null)
		{
			// Null and empty both give an empty mark, so untranslated names contain just the id
			// and suffix.
			string translatedMark = !string.IsNullOrEmpty(invoiceTranslatedLanguage) ? invoiceTranslatedLanguage : string.Empty;
			// Only Pdf and the two logo types add a suffix; every other source type uses the bare
			// name.
			string ext = blobSourceType switch
			{
				NoteDeFraisPortable.Model.BlobSourceType.Pdf => "-pdf",
				NoteDeFraisPortable.Model.BlobSourceType.PartnerOrCompanyLogoForWeb => "-web",
				NoteDeFraisPortable.Model.BlobSourceType.PartnerOrCompanyLogoForMobile => "-mobile",
				_ => string.Empty,
			};

			return string.Format("{0}{1}{2}", imageId, translatedMark, ext);
		}

		/// <summary>
		/// Null or blank mail returns false. Otherwise the mail is lower-cased before the lookup,
		/// so it only matches list entries stored in lower case.
		/// </summary>
		public static bool HasSsoException(string userMail) => 
			!string.IsNullOrWhiteSpace(userMail) && SSOExceptions.Contains(userMail.ToLowerInvariant());
		
		/// <summary>
		/// Case-insensitive comparison against one fixed address. Unlike HasSsoException, a null
		/// mail throws here instead of returning false.
		/// </summary>
		public static bool UserHasSSOException(string userMail) => 
			userMail.Equals("accounting.team@customer-one.example", StringComparison.OrdinalIgnoreCase);

		/// <summary>
		/// True when the mail ends with either of two fixed domain suffixes, compared
		/// case-insensitively. A null mail throws.
		/// </summary>
		public static bool PartnerHasSSO(string userMail) => 
			userMail.EndsWith("@partner-firm-tenant.example", StringComparison.OrdinalIgnoreCase) 
			|| userMail.EndsWith("@fr.partner-firm.example", StringComparison.OrdinalIgnoreCase);
	}
}
