namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// A line of a catalog an expense is taken from.
    /// </summary>
    public class CatalogLine
    {
    }
}
