/*
 * Describes a validator supplied from an outside source, identified by mail and pay id, with a
 * minimum amount. It can also carry a header mail, skip conditions and the external ids of the
 * rules it should be assigned to.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExternalValidator
    {
        public ExternalValidator() { }
        /// <summary>
        /// Optional arguments stay null when omitted. The parameterless constructor leaves
        /// everything at its default, so MinimumAmount is 0.
        /// </summary>
        public ExternalValidator(decimal minimumAmount, string mail, string payId, string validatorHeaderMail = null, ValidatorSkipConditions? skipConditions = null, List<string> rulesExternalIdsToAssign = null)
        {
            this.MinimumAmount = minimumAmount;
            this.Mail = mail;
            this.PayId = payId;
            this.ValidatorHeaderMail = validatorHeaderMail;
            this.SkipConditions = skipConditions;
            this.RulesExternalIdsToAssign = rulesExternalIdsToAssign;
        }

        [DataMember]
        public string Mail { get; set; }
        
        [DataMember]
        public string PayId { get; set; }
        
        [DataMember]
        public decimal MinimumAmount { get; set; }

        [DataMember] public string ValidatorHeaderMail { get; set; }
        [DataMember] public ValidatorSkipConditions? SkipConditions { get; set; }

        [DataMember] public List<string> RulesExternalIdsToAssign { get; set; }
    }
}
