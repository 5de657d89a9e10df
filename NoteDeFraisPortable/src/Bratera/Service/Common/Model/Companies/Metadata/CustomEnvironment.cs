namespace Bratera.Service.Common.Model.Companies.Metadata
{
    /// <summary>
    /// Bratera = 0 is the default value of a non-nullable field.
    /// </summary>
    public enum CustomEnvironment
    {
        Bratera,
        ALVONOR,
        FinanceManager,
    }
}
