namespace Bratera.Mobile
{
    /// <summary>
    /// The type name is spelled Aligement and is used that way by ITextBLock.SetAlignement.
    /// </summary>
    public enum TextAligement
    {
        /// <summary>
        /// Align text to left
        /// </summary>
        Left,

        /// <summary>
        /// Align text to right
        /// </summary>
        Right,

        /// <summary>
        /// Align text to center
        /// </summary>
        Center
    }
}
