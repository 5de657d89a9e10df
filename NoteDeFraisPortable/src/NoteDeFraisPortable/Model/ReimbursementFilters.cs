/*
 * Optional criteria for reimbursement queries. They cover a substring matched against user mail,
 * name or pay id, a list of tag Guids and a list of tag definition strings, a reimbursement date,
 * a reimbursed flag, and an amount with a ValueOperators comparison. Every argument defaults to
 * null, so unset criteria stay null.
 */
using NoteDeFraisPortable.Model;
using Bratera.Service;
using Bratera.Service.Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ReimbursementFilters
    {
        /// <summary>
        /// Positional order differs from property order: isReimbursed is the fourth argument,
        /// valueInCurrency the fifth, valueOperator the sixth. Named arguments keep these nullable
        /// values from being swapped.
        /// </summary>
        public ReimbursementFilters(string userMailOrNameOrPayIdSubString = null,
                                    List<Guid> listTagsWithSimpleTag = null,
                                    DateTime? reimbursementDate = null,
                                    bool? isReimbursed = null,
                                    decimal? valueInCurrency = null,
                                    ValueOperators? valueOperator = null,
                                    List<string> listTagDefinitionStr = null)
        {
            UserMailOrNameOrPayIdSubString = userMailOrNameOrPayIdSubString;
            ListTagsWithSimpleTag = listTagsWithSimpleTag;
            ReimbursementDate = reimbursementDate;
            ValueInCurrency = valueInCurrency;
            ValueOperator = valueOperator;
            IsReimbursed = isReimbursed;
            ListTagDefinitionStr = listTagDefinitionStr;
        }

        [DataMember(IsRequired = false)]
        public string UserMailOrNameOrPayIdSubString { get; set; }

        /// <summary>
        /// Tag criteria come in two forms: ids in this list and strings in ListTagDefinitionStr.
        /// Each is set on its own.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<Guid> ListTagsWithSimpleTag { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime? ReimbursementDate { get; set; }

        /// <summary>
        /// ValueOperator and ValueInCurrency are independent members; nothing here stops one being
        /// set without the other.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ValueOperators? ValueOperator { get; set; }

        [DataMember(IsRequired = false)]
        public decimal? ValueInCurrency { get; set; }

        /// <summary>
        /// Nullable, so null stays distinct from false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? IsReimbursed { get; set; }

        [DataMember(IsRequired = false)]
        public List<string> ListTagDefinitionStr { get; set; }
    }
}
