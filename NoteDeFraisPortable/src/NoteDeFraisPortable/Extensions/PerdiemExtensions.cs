/*
 * Per diem helpers: one completes a short list of trip steps with a return step, the other counts
 * the hours a daily expense covers, capped at 24.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Extensions;
using NoteDeFraisPortable.Model.PerDiem;

namespace NoteDeFraisPortable.Extensions
{
	public static class PerdiemExtensions
	{
		public static List<TripStep> AddFinalStepIfNeeded(this List<TripStep> tripSteps)
		{
			// Only for one or two steps; a null, empty or longer list is returned untouched. The
			// list is changed in place and the same instance is returned.
			if (!tripSteps.IsNullOrEmpty() && tripSteps.Count <= 2)
			{
				// The added step returns to the first step's location at the last step's time.
				// Example: A at 10:00 and B at 18:00 become A 10:00, B 10:00, then a step at A's
				// location at 18:00.
				tripSteps.Add(new TripStep { GoogleMapsData = tripSteps.First().GoogleMapsData, TripDateTime = tripSteps.Last().TripDateTime, DateTimeOffset = tripSteps.Last().DateTimeOffset });
				tripSteps.ElementAt(1).TripDateTime = tripSteps.First().TripDateTime; 
			}

			return tripSteps;
		}

		public static int GetDayHours(this PerDiemDailyExpenses perDiemDailyExpense)
		{
			if (perDiemDailyExpense == null)
			{
				return 0;
			}

			// Example: 08:00 to 18:00 gives 10 total hours but (10 h − 1 min) truncates to 9, so
			// the method returns 9; 08:00 to 18:01 returns 10. A span of 24 hours or more returns
			// 24, and a negative span is clamped to 0.
			var totalHoursSpentInDay = (int)(perDiemDailyExpense.End - perDiemDailyExpense.Start).TotalHours;

			var totalActiveHoursSpentInDay = Math.Max((int)(perDiemDailyExpense.End - perDiemDailyExpense.Start - TimeSpan.FromMinutes(1)).TotalHours, 0);

			return totalHoursSpentInDay < 24 ? totalActiveHoursSpentInDay : 24;
		}
	}
}
