namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Marks the model objects that tags can be assigned to.
    /// </summary>
    public interface ITaggable
    {
    }
}
