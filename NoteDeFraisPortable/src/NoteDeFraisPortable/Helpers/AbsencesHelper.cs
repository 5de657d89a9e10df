/*
 * Turns owner-tagged absences into ExtendedAbsence objects and maps free-text absence states to
 * the AbsenceState enum. It also checks absence states and absence types against the values the
 * rest of the code accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Helpers
{
	public static class AbsencesHelper
	{
        public static List<ExtendedAbsence> ToExtendedAbsences<T>(Guid companyId, LocContext locContext, List<Tuple<T, UserAndLogin>> absencesWithOwner) where T : Absence
		{
            // A null or empty input yields a fresh empty list rather than null, so callers can
            // enumerate the result directly.
            if (absencesWithOwner == null || !absencesWithOwner.Any())
                return new List<ExtendedAbsence>();

            var b = absencesWithOwner
                    .Select(v => new ExtendedAbsence(v.Item1, locContext, v.Item2))
                    .ToList();

			return b;
		}

		public static AbsenceState GetAbsencesStateEnum(string absenceStateStr)
		{
            // Matching trims the input and ignores case, and the confirmed list is tried first, so
            // a string found in both lists maps to Confirmed.
            if (!string.IsNullOrWhiteSpace(absenceStateStr) && Constants.IsConfirmedValuesStr.Contains(absenceStateStr.Trim(), StringComparer.OrdinalIgnoreCase))
			{
				return AbsenceState.Confirmed;
			}
            if (!string.IsNullOrWhiteSpace(absenceStateStr) && Constants.IsCanceledValuesStr.Contains(absenceStateStr.Trim(), StringComparer.OrdinalIgnoreCase))
            {
                return AbsenceState.Canceled;
            }
            // Null, blank or unrecognized strings fall back to Confirmed, never to Undefined or
            // Canceled.
            return AbsenceState.Confirmed;
		}

        public static bool IsValidAbsenceState(AbsenceState state)
        {
            // Canceled and any other state count as invalid; Undefined passes alongside Confirmed.
            return state == AbsenceState.Undefined || state == AbsenceState.Confirmed;
        }

        public static bool IsValidAbsenceType(AbsenceTypes type)
        {
            return Enum.GetValues(typeof(AbsenceTypes)).Cast<AbsenceTypes>().Contains(type);
        }
    }
}
