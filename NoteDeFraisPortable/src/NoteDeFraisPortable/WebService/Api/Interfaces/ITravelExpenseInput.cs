namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Travel expense sent to the public API.
/// </summary>
public interface ITravelExpenseInput
{
}
