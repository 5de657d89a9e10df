namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// What an expense is used for.
    /// </summary>
    public enum ObjectUseType
    {
    }
}
