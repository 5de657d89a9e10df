/*
 * Returns a list of rule results on top of the base response code, with no message. The public
 * parameterless constructor is the one Json.NET uses when it reads the reply back.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AllBrokenRulesResponse : BaseResponse
    {
        [DataMember]
        public List<RulesResult> BrokenRules { get; set; }

        [JsonConstructor]
        public AllBrokenRulesResponse() { }

        public AllBrokenRulesResponse(ResultCodeEnum code,
            List<RulesResult> brokenRules)
            : base(code)
        {
            BrokenRules = brokenRules;
        }
    }
}
