/*
 * Draft state of an export format: none, not submitted, or submitted.
 */
namespace Bratera.Service
{
    public enum ExportFormatDraftValidationStatus
    {
        NoDraft = 0,
        DraftNotSubmitted = 1,
        DraftSubmitted = 2
    }
}
