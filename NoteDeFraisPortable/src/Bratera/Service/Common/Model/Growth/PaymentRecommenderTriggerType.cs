/*
 * Lists trigger kinds for payment recommendations: high value, long tail and SaaS.
 */
namespace Bratera.Service.Common.Model.Growth
{
    public enum PaymentRecommenderTriggerType
    {
        HighValue,
        LongTail,
        Saas
    }
}
