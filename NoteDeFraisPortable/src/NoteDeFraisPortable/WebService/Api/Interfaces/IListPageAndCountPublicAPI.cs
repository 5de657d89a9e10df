namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// One page of a list with its paging totals, as exposed by the public API.
/// </summary>
public interface IListPageAndCountPublicAPI<T>
{
}
