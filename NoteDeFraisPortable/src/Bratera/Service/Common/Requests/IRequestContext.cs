namespace Bratera.Service.Common.Requests
{
    /// <summary>
    /// Values kept for the length of one request, by key.
    /// </summary>
    public interface IRequestContext
    {
        object GetLocalData(string key);

        void SetLocalData(string key, object value);
    }
}
