/*
 * Plain, non-serialized details for one business day: its start and end times, its location and
 * the allowances selected for it.
 */
using System;

namespace NoteDeFraisPortable.Model.PerDiem
{
    public class DailyBusinessExpenseDetailsDto
    {
        public DateTime StartOfTheDay { get; set; }

        public DateTime EndOfTheDay { get; set; }

        public ExtendedLocation Location { get; set; }

        public DeductedItems SelectedAllowances { get; set; }

    }
}
