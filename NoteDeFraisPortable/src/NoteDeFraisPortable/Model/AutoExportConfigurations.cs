/*
 * Holds when automatic export becomes active and how it is activated, and decides whether an
 * export is due.
 */
using System;


namespace NoteDeFraisPortable.Model
{
    public class AutoExportConfigurations
    {
        public AutoExportConfigurations()
        {
        }

        public AutoExportConfigurations(DateTime? activationDate, ActivationType activationType)
        {
            ActivationDate = activationDate;
            ActivationType = activationType;
        }

        public DateTime? ActivationDate { get; set; }

        public ActivationType ActivationType { get; set; }

        public bool ShouldExport(DateTime? overrideUtcNow = null)
        {
            // A null date never exports. The comparison is strict, so a date equal to now is not
            // yet due. overrideUtcNow replaces the current UTC time when given.
            return ActivationDate != null && ActivationDate < (overrideUtcNow ?? DateTime.UtcNow);
        }
    }
}
