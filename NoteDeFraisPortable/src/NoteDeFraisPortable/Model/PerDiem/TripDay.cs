/*
 * One day of a trip, with its start and end times, flags for the first and last day, and an hour
 * count that is set separately.
 */
using System;

namespace NoteDeFraisPortable.Model.PerDiem
{
    public class TripDay
    {
        public TripDay(bool isFirstDay, bool isLastDay, DateTime startOfTheDay, DateTime endOfTheDay)
        {
            IsFirstDay = isFirstDay;
            IsLastDay = isLastDay;
            StartOfTheDay = startOfTheDay;
            EndOfTheDay = endOfTheDay;
        }

        public bool IsFirstDay { get; }

        public bool IsLastDay { get; }

        public DateTime EndOfTheDay 
        { 
            get; 
            private set; 
        }

        public DateTime StartOfTheDay { get; }

        /// <summary>
        /// DayHours stays 0 until SetDayHours is called and is not tied to Hours.
        /// </summary>
        public int DayHours 
        { 
            get; 
            private set; 
        }

        public int Year => StartOfTheDay.Year;

        public int Month => StartOfTheDay.Month;

        /// <summary>
        /// Hours is computed from the current end and start, so 08:00 to 20:30 gives 12.5, and an
        /// end before the start gives a negative value.
        /// </summary>
        public decimal Hours => (decimal)(EndOfTheDay - StartOfTheDay).TotalHours;

        public void SetDayHours(int dayHours)
        {
            DayHours = dayHours;
        }

        public void SetEndOfTheDay(DateTime endOfTheDay)
        {
            EndOfTheDay = endOfTheDay;
        }
    }
}
