// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// How an action runs: not at all, repeatedly with reactivation, or only once.
    /// </summary>
    public enum ActivationType
    {
        None = 0,
        ExecuteAndReactivate = 1,
        ExecuteOnlyOnce = 2
    }
}
