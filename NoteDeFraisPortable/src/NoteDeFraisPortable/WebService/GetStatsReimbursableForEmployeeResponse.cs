/*
 * Titled reimbursable-amount statistic for an employee: a ValuePoint plus an optional amount to
 * reimburse in local currency. It has no BaseResponse parent, and its only empty constructor is
 * private and marked for Json.NET, so other code must pass all three values.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class GetStatsReimbursableForEmployeeResponse
    {
        [DataMember]
        public ValuePoint ValuePoint { get; set; }

        [DataMember]
        public decimal? ValueToReimburseInLocalCurrency { get; set; }

        [DataMember]
        public string Title { get; set; }

        [JsonConstructor]
        private GetStatsReimbursableForEmployeeResponse()
        {

        }

        public GetStatsReimbursableForEmployeeResponse(string title, ValuePoint valuePoint, decimal? valueToReimburseInLocalCurrency)
        {
            ValuePoint = valuePoint;
            ValueToReimburseInLocalCurrency = valueToReimburseInLocalCurrency;
            Title = title;
        }
    }
}
