using System;
using NoteDeFraisPortable.Model;
using System.ComponentModel;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Update of an absence; it has no DataContract, so property names and types are what the
    /// serializer uses.
    /// </summary>
    public class UpdateAbsenceInput
    {
        /// <summary>
        /// Start date of the absence.
        /// </summary>
        [Description("Start date of the absence.")]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// End date of the absence.
        /// </summary>
        [Description("End date of the absence.")]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Description of the absence.
        /// </summary>
        [Description("Description of the absence.")]
        public string Label { get; set; }
        
        /// <summary>
        /// State of the absence.
        /// </summary>
        [Description("State of the absence.")]
        public AbsenceState AbsenceState { get; set; }

        /// <summary>
        /// Type of the absence.
        /// </summary>
        [Description("Type of the absence.")]
        public AbsenceTypes AbsenceType { get; set; }

        /// <summary>
        /// External identifier associated with the absence.
        /// </summary>
        [Description("External identifier associated with the absence.")]
        public string ExternalId { get; set; }

        /// <summary>
        /// Only the state and the type are required; dates, label and external identifier stay null
        /// when omitted.
        /// </summary>
        public UpdateAbsenceInput(AbsenceState absenceState, AbsenceTypes absenceType, DateTime? startDate = null,
            DateTime? endDate = null, string label = null, string externalId = null)
        {
            StartDate = startDate;
            EndDate = endDate;
            Label = label;
            ExternalId = externalId;
            AbsenceState = absenceState;
            AbsenceType = absenceType;
        }
    }
}
