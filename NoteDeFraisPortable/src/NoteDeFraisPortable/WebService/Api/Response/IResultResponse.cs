namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Result code and message of a public API answer.
    /// </summary>
    public interface IResultResponse
    {
    }
}
