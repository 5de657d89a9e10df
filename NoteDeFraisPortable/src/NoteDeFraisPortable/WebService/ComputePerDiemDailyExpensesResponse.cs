/*
 * Returns a per-diem computation outcome, pairing the result code and message held by BaseResponse
 * with a total and the list of daily expenses behind it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ComputePerDiemDailyExpensesResponse : BaseResponse
    {
        [DataMember]
        public decimal TotalValue { get; set; }

        [DataMember]
        public List<PerDiemDailyExpenses> PerDiemDailyExpenses { get; set; }

        /// <summary>
        /// Json.NET builds the object through this protected constructor and then fills the
        /// properties, while code elsewhere must go through the public one.
        /// </summary>
        [JsonConstructor]
        protected ComputePerDiemDailyExpensesResponse() { }

        /// <summary>
        /// The list reference is stored as given, so a null list or later changes by the caller
        /// show through the response.
        /// </summary>
        public ComputePerDiemDailyExpensesResponse(ResultCodeEnum code, string message, List<PerDiemDailyExpenses> perDiemDailyExpenses, decimal totalValue)
            : base(code, message)
        {
            PerDiemDailyExpenses = perDiemDailyExpenses;
            TotalValue = totalValue;
        }
    }
}
