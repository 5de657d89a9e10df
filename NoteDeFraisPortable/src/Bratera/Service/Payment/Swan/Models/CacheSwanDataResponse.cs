/*
 * Carries the counts and timings from a caching run: records added, updated, ignored and in total,
 * and elapsed seconds for each phase.
 */
namespace Bratera.Service.Payment.Swan.Models
{
    public class CacheSwanDataResponse
    {
        public int AddedCount { get; set; }
        public int UpdatedCount { get; set; }
        public int IgnoredCount { get; set; }
        public int TotalCount { get; set; }

        public double SqlQueryElapsedSeconds { get; set; }
        public double AccountsWithTransactionsGraphqlQueryElapsedSeconds { get; set; }
        public double AddOrUpdateQueriesElapsedSeconds { get; set; }
    }
}
