namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Contact company as exposed by the public API.
    /// </summary>
    public interface IContactCompanyPublicAPI
    {
    }
}
