/*
 * Holds constants for the Swagger documentation setup: public host and scheme, API group names,
 * response status descriptions, XML documentation file paths, a title and description per ApiType,
 * and the URL prefixes of the public service endpoints.
 */
using Bratera.Service.Common.Model.PublicAPIs;
using System.Collections.Generic;

namespace Bratera.Service.Common.Model
{
    public static class SwaggerConstants
    {
        #region Host names
        /// <summary>
        /// The host and the scheme below together give the base address of the public API.
        /// </summary>
        public const string PublicApiHost = "api-front.example";
        public const string Scheme = "https";
        #endregion

        #region Groups names

        /// <summary>
        /// Each group name string equals the name of the ApiType member used as a key in the title
        /// and description maps.
        /// </summary>
        public const string BrateraManagementApiGroupName = "BrateraManagement";
        public const string BrateraPartnerManagementApiGroupName = "BrateraPartnerManagement";
        public const string OcrApiGroupName = "Ocr";
        public const string BankingPartnerManagementApiGroupName = "BankingPartnerManagement";
        public const string OcrImageFeaturesApiGroupName = "OcrImageFeatures";
        public const string OcrApiBetaGroupName = "OcrBeta";
        public const string OcrLegalStorageApiGroupName = "OcrLegalStorage";

        #endregion

        #region status codes descriptions

        /// <summary>
        /// Descriptions for the success, 400, 500, 404, 403 and 401 responses.
        /// </summary>
        public const string Success = "Success";
        public const string BadRequest = "Bad request";
        public const string InternalServerError = "Internal error";
        public const string NotFound = "Not Found";
        public const string Forbidden = "Forbidden";
        public const string Unauthorized = "Unauthorized";

        #endregion

        #region xml path
        /// <summary>
        /// Both XML paths begin with doubled slashes and point at a Debug netstandard2.0 build
        /// output folder.
        /// </summary>
        public const string NoteDeFraisPortableXMLPath = "//NoteDeFraisPortable//bin//Debug//netstandard2.0//NoteDeFraisPortable.xml";

        public const string BrateraCommonTaxesXmlPath = "//Bratera.Common.Taxes//bin//Debug//netstandard2.0//Bratera.Common.Taxes.xml";

        #endregion

        #region swagger Apis names
        /// <summary>
        /// Covers the same seven ApiType values as the descriptions map. The indexer throws
        /// KeyNotFoundException for any other value.
        /// </summary>
        public static readonly Dictionary<ApiType, string> SwaggerApiDocTitles = new Dictionary<ApiType, string>
        {
            { ApiType.BrateraManagement, "Bratera Management" },
            { ApiType.BrateraPartnerManagement, "Bratera Partner Management" },
            { ApiType.Ocr, "OCR+ APIs" },
            { ApiType.OcrBeta, "OCR+ APIs Beta" },
            { ApiType.OcrImageFeatures, "OCR Image Features" },
            { ApiType.OcrLegalStorage, "OCR+ With Legal Storage APIs" },
            { ApiType.BankingPartnerManagement, "Banking Partner Management" }
        };

        /// <summary>
        /// The entries are in a different order from the titles map, but dictionary lookup is by
        /// key, so the order does not matter.
        /// </summary>
        public static readonly Dictionary<ApiType, string> SwaggerApiDocDescriptions = new Dictionary<ApiType, string>
        {
            { ApiType.BrateraManagement, "Bratera Account Management" },
            { ApiType.BrateraPartnerManagement, "Bratera Partner Account Management" },
            { ApiType.Ocr, "Bratera API" },
            { ApiType.OcrImageFeatures, "OCR Image Features APIs" },
            { ApiType.OcrBeta, "Bratera Beta APIs" },
            { ApiType.OcrLegalStorage, "Bratera OCR+ with LegalStorage APIs" },
            { ApiType.BankingPartnerManagement, "Bratera Banking Partner Client Management" }
        };
        #endregion

        #region PublicAPIsPrefixes
        /// <summary>
        /// Path prefixes of the .svc endpoints that make up the public APIs.
        /// </summary>
        public static readonly List<string> PublicApisPrefixes = new List<string>
        {
            "/Api.svc",
            "/BankingReseller.svc",
            "/Payment.svc"
        };
        #endregion
    }
}
