namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Project as exposed by the public API.
    /// </summary>
    public interface IProjectPublicAPI
    {
    }
}
