namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Report as exposed by the public API.
    /// </summary>
    public interface IReportPublicAPI
    {
    }
}
