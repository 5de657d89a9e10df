namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Public API answer that carries tags.
    /// </summary>
    public interface IWithTagResponses
    {
    }
}
