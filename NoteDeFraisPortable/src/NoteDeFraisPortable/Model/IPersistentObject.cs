namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Marks a class whose instances are stored as rows; IWithId adds the Guid key.
    /// </summary>
    public interface IPersistentObject
    {
    }
}
