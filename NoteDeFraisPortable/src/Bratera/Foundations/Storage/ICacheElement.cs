namespace Bratera.Foundations.Storage
{
    /// <summary>
    /// Marks an entry kept by a cache store, such as DbCacheElement kept in the database.
    /// </summary>
    public interface ICacheElement
    {
    }
}
