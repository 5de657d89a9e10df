/*
 * Returns the extended rules a check found broken, with the code but no message, plus an optional
 * value computed for an interval. Both stay null when the parameterless constructor used by
 * Json.NET builds the reply.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable;
using Bratera.Service;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BrokenRulesResponse : BaseResponse
    {
        [DataMember]
        public List<ExtendedRule> BrokenRules { get; set; }

        [DataMember]
        public decimal? IntervalComputedValue { get; set; }

        [JsonConstructor]
        public BrokenRulesResponse() { }

        /// <summary>
        /// intervalComputedValue has no default, so every caller must pass it, even when it is
        /// null.
        /// </summary>
        public BrokenRulesResponse(ResultCodeEnum code,
            List<ExtendedRule> brokenRules,
            decimal? intervalComputedValue)
            : base(code)
        {
            BrokenRules = brokenRules;
            IntervalComputedValue = intervalComputedValue;
        }
    }
}
