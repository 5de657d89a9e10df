namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Category as exposed by the public API.
    /// </summary>
    public interface ICategoryPublicAPI
    {
    }
}
