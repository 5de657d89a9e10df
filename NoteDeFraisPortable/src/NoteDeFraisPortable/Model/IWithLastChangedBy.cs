namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Marks a stored class whose changes are recorded with the author of the change.
    /// </summary>
    public interface IWithLastChangedBy
    {
    }
}
