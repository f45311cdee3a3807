/*
 * Finds the next date on a given weekday, converts between the project's WeekDay enum and
 * System.DayOfWeek in both directions, and counts the calendar-month distance between two dates.
 */
using System;
using System.Linq;
using Lorvalor.Platform.Configuration.Enums;

namespace Lorvalor.Platform.Configuration.Utils
{
	public static class DaysTool
	{
		public static DateTime Next(this DateTime from, DayOfWeek dayOfWeek,
			bool includeToday = true)
		{
			int start = (int)from.DayOfWeek;
			int target = (int)dayOfWeek;

			// DayOfWeek runs from Sunday=0 to Saturday=6, so a target earlier in the week, or
			// equal to today when today is excluded, moves to the following week; e.g. from Friday
			// (5) to Monday (1): 1+7-5 = 3 days ahead, with the time of day kept by AddDays.
			if (target < start || (!includeToday && (target == start)))
				target += 7;

			return from.AddDays(target - start);
		}

		public static DayOfWeek ToDayOfWeek(WeekDay weekDay)
		{
			switch (weekDay)
			{
				case WeekDay.Monday:
					return DayOfWeek.Monday;
				case WeekDay.Tuesday:
					return DayOfWeek.Tuesday;
				case WeekDay.Wednesday:
					return DayOfWeek.Wednesday;
				case WeekDay.Thursday:
					return DayOfWeek.Thursday;
				case WeekDay.Friday:
					return DayOfWeek.Friday;
				case WeekDay.Saturday:
					return DayOfWeek.Saturday;
				case WeekDay.Sunday:
					return DayOfWeek.Sunday;
			}
			// Reached only for a value outside the seven named members, such as an integer cast to
			// WeekDay.
			throw new Exception("Toto je zacatek nove ery; krome pondeli, utery, stredy, ctvrtku, patku, soboty a nedele zacly existovat jeste nejake dalsi nove dny.");
		}

		public static WeekDay ToWeekDay(DayOfWeek dayOfWeek)
		{
			switch (dayOfWeek)
			{
				case DayOfWeek.Friday:
					return WeekDay.Friday;
				case DayOfWeek.Monday:
					return WeekDay.Monday;
				case DayOfWeek.Saturday:
					return WeekDay.Saturday;
				case DayOfWeek.Sunday:
					return WeekDay.Sunday;
				case DayOfWeek.Thursday:
					return WeekDay.Thursday;
				case DayOfWeek.Tuesday:
					return WeekDay.Tuesday;
				case DayOfWeek.Wednesday:
					return WeekDay.Wednesday;
			}
			// As in ToDayOfWeek, only an undefined DayOfWeek value gets here.
			throw new Exception("Toto je zacatek nove ery; krome pondeli, utery, stredy, ctvrtku, patku, soboty a nedele zacly existovat jeste nejake dalsi nove dny.");
		}
		/// <summary>
		/// Only month and year count, never the day, so the last day of one month and the first day
		/// of the next give 1; the result is negative when second is earlier than first.
		/// </summary>
		public static int GetMonthsDifference(DateTime first, DateTime second)
		{
			var firstMonth = first.Month;
			var secondMonth = second.Month;
			var firstYear = first.Year;
			var secondYear = second.Year;

			if(firstYear == secondYear)
				return secondMonth - firstMonth;

			// E.g. first in month 11 and second in month 2 of the next year: 2 + 1*12 - 11 = 3;
			// the same-year branch gives the same value as this formula.
			return secondMonth + (secondYear - firstYear) * 12 - firstMonth;
		}
	}
}
