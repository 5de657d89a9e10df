namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Company edit request of the public API.
/// </summary>
public interface IUpdateCompanyInput
{
}
