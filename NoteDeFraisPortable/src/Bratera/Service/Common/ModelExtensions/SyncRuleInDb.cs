/*
 * Pairs a RuleInDb with the kind of change made to it by passing both to the generic SyncObject
 * base.
 */
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService;
using NoteDeFraisPortable.WebService.Api.Input;

namespace Bratera.Service.Common.ModelExtensions
{
    public class SyncRuleInDb : SyncObject<RuleInDb>
    {
        public SyncRuleInDb(RuleInDb ruleInDb, ChangeType type) : base(ruleInDb, type)
        {
        }
    }
}
