/*
 * Carries the criteria for searching absences as a serializable contract. The date range goes to
 * the DateFilters base, and each other criterion is an optional field where null leaves it unset.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;

using Bratera.Service.Common;


namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AbsencesFilters : DateFilters
    {
	    /// <summary>
	    /// Every argument defaults to null, so a call with no arguments leaves every field declared
	    /// here null; startDate and endDate go straight to the base constructor.
	    /// </summary>
	    public AbsencesFilters( string userMailOrNameOrPayIdSubString = null,  DateTime? startDate = null,  DateTime? endDate = null, AbsenceTypes? absenceType = null, string label = null,  AbsenceState? absenceState = null)
            :base(startDate, endDate)
        {
            UserMailOrNameOrPayIdSubString = userMailOrNameOrPayIdSubString;
            AbsenceType = absenceType;
            Label = label;
            AbsenceState = absenceState;
        }

        [DataMember]
        public string UserMailOrNameOrPayIdSubString { get; set; }

        [DataMember]
        public AbsenceState? AbsenceState { get; set; }

        [DataMember]
        public string Label { get; set; }

        [DataMember]
        public AbsenceTypes? AbsenceType { get; set; }
        
    }
}
