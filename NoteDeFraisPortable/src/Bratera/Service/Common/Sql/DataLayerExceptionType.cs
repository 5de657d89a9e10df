
/*
 * Classifies data-layer failures, with Unknown as the zero fallback.
 */
namespace Bratera.Service.Common.Sql
{
    public enum DataLayerExceptionType
    {
        Unknown,
        NetworkError,
        UnicityConstraintViolation
    }
}
