/*
 * Names the public APIs; ShowInSwagger attributes receive these member names through nameof.
 */
namespace Bratera.Service.Common.Model.PublicAPIs
{
    public enum ApiType
    {
        BrateraManagement,
        BrateraPartnerManagement,
        Ocr,
        BankingPartnerManagement,
        OcrBeta,
        OcrImageFeatures,
        OcrLegalStorage,
    }
}
