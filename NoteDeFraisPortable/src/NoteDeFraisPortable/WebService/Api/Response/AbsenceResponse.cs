using NoteDeFraisPortable.Model;
using System;
using System.ComponentModel;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Absence response.
    /// </summary>
    public class AbsenceResponse
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AbsenceResponse()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="absence"></param>
        public AbsenceResponse(Absence absence)
        {
            // This constructor reads absence directly, so a null absence throws here.
            OwnerId = absence.User_Id;
            StartDate = absence.StartDate;
            EndDate = absence.EndDate;
            ExternalId = absence.ExternalId;
            Label = absence.Label;
            State = absence.State;
            AbsenceType = absence.AbsenceType;
            AbsenceId = absence.Id;
        }

        /// <summary>
        /// Owner Id.
        /// </summary>
        [Description("Owner Id.")]
        public Guid OwnerId { get; set; }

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
        /// External ID.
        /// </summary>
        [Description("External ID.")]
        public string ExternalId { get; set; }

        /// <summary>
        /// Label of the absence.
        /// </summary>
        [Description("Label of the absence.")]
        public string Label { get; set; }

        /// <summary>
        /// State of the absence.
        /// </summary>
        [Description("State of the absence.")]
        public AbsenceState State { get; set; }

        /// <summary>
        /// Absence type.
        /// </summary>
        [Description("Absence type.")]
        public AbsenceTypes AbsenceType { get; set; }

        /// <summary>
        /// ID of the absence.
        /// </summary>
        [Description("ID of the absence.")]
        public Guid AbsenceId { get; set; }
    }
}
