/*
 * Whether an export format has been validated; zero means not yet.
 */
namespace Bratera.Service
{
    public enum ExportFormatValidationStatus
    {
        NotValidated = 0,
        Validated = 1
    }
}
