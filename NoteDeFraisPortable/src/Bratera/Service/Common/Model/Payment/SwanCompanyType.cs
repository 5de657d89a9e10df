namespace Bratera.Service.Common.Model.Payment
{
    /// <summary>
    /// What type of activity is performed by the cooperative to whom issues swan account
    /// </summary>
    public enum SwanCompanyType
    {
        /// <summary>
        /// Values are implicit starting at 0.
        /// </summary>
        Association,
        Company,
        HomeOwnerAssociation,
        Other
    }
}
