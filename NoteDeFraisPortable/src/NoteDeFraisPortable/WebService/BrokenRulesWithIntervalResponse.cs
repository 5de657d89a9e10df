/*
 * Like the plain broken rules reply, but it lists rules with their intervals instead of one
 * computed interval value. Only the code reaches the base, with no message.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BrokenRulesWithIntervalResponse : BaseResponse
    {
        [DataMember]
        public List<ExtendedRuleWithIntervals> BrokenRules { get; set; }
        
        /// <summary>
        /// Json.NET builds the reply through this constructor and then fills the list from the
        /// data.
        /// </summary>
        [JsonConstructor]
        public BrokenRulesWithIntervalResponse() { }

        public BrokenRulesWithIntervalResponse(ResultCodeEnum code,
            List<ExtendedRuleWithIntervals> brokenRules)
            : base(code)
        {
            BrokenRules = brokenRules;
        }
    }
}
