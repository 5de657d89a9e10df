namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Contact as exposed by the public API.
    /// </summary>
    public interface IContactPublicAPI
    {
    }
}
