/*
 * Pairs a double value with a date; note that the constructor takes the value first and the date
 * second.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public class ChartePerDateObject
    {
        public DateTime Date { get; set; }
        public double Value { get; set; }

        public ChartePerDateObject(double value, DateTime date)
        {
            Value = value;
            Date = date;
        }
    }
}
