namespace NoteDeFraisPortable.Model.DB
{
    /// <summary>
    /// An interface for all models used as ActionBar
    /// </summary>
    public interface IActionBar
    {
        /// <summary>
        /// Text shown in the action bar; implementers define where it is displayed.
        /// </summary>
        string Title { get; set; }
    }
}
