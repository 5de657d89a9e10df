/*
 * Start and end dates read through methods; either may return null.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public interface IWithStartAndEndDates
    {
        DateTime? GetStartDate();
        DateTime? GetEndDate();
    }
}
