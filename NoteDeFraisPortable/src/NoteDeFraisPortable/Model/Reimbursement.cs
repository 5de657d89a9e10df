/*
 * Records a reimbursement to a user: a UserResult, a decimal amount, and an optional date and
 * related journal id. The date and journal default to null, so the constructor can be called with
 * just the user and the value.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Reimbursement
    {
        public Reimbursement() { }

        /// <summary>
        /// Parameter order differs from the assignment order, but each assignment is independent,
        /// so the order does not matter.
        /// </summary>
        public Reimbursement(UserResult user, decimal reimbursementValue, DateTime? reimbursementDate = null, Guid? relatedJournal = null)
        {
            User = user;
            ReimbursementDate = reimbursementDate;
            RelatedJournal = relatedJournal;
            ReimbursementValue = reimbursementValue;
        }

        [DataMember]
        public UserResult User { get; set; }

        [DataMember]
        public DateTime? ReimbursementDate { get; set; }

        [DataMember]
        public Guid? RelatedJournal { get; set; }

        [DataMember]
        public decimal ReimbursementValue { get; set; }
    }
}
