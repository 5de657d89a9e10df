/*
 * Keeps a shared list of custom environments treated as banking resellers; it holds one entry,
 * FinanceManager.
 */
using System.Collections.Generic;
using Bratera.Service.Common.Model.Companies.Metadata;

namespace NoteDeFraisPortable.Helpers
{
    public static class CustomEnvironmentHelpers
    {
        public static readonly List<CustomEnvironment> BankingResellersList = new List<CustomEnvironment>()
        {
            CustomEnvironment.FinanceManager
        };
    }
}
