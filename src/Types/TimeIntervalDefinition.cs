/*
 * Describes a recurring calendar rule: a base unit (day, week, month or year) with a count, an
 * optional weekday and order number, a list of affected weekdays and free text. Parse and Compose
 * convert it to and from the text form "type_count_day_order_days#info"; Compose writes "none" for
 * null and Parse returns null for "none". Equality compares all fields, and the affected days go
 * through the EList's own Equals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Enums;

namespace Lorvalor.Platform.Configuration.Types
{
	[ImmutableObject(true)]
	public class TimeIntervalDefinition : IEquatable<TimeIntervalDefinition>
	{
		public enum TimeIntervalBaseType
		{
			Day
			, Week
			, Month
			, Year
		}

		public TimeIntervalBaseType Type { get; private set; }

		/// <summary>
		/// Počet jednotek základního intervalu
		/// </summary>
		public uint IntervalCount { get; private set; }

		public WeekDay? Day { get; private set; }

		/// <summary>
		/// Pro definici typu 1., 2. 3. 4. 5. a last. Nil znamená, že explicitní nabídka 1. 2. atd. není nastavena
		/// </summary>
		public uint? DayOrderNumber { get; private set; }

		public EList<WeekDay> AffectedDays { get; private set; }
		public string ExtraInfo { get; private set; }

		public TimeIntervalDefinition(TimeIntervalBaseType type, uint intervalCount, WeekDay? day, uint? dayOrderNumber, List<WeekDay> affectedDays, string extraInfo = "")
		{
			this.Type = type;
			this.IntervalCount = intervalCount;
			this.Day = day;
			this.DayOrderNumber = dayOrderNumber;
			this.AffectedDays = EList<WeekDay>.FromList(affectedDays);
			this.ExtraInfo = extraInfo;
		}

		/// <summary>
		/// Returns null for null or empty input, for "none" or for an unknown type word; every
		/// field after the type falls back to a default instead of failing. Example:
		/// "week_2_1__1,3#x" gives Week, count 2, Day 1, DayOrderNumber null (the empty text fails
		/// to parse), affected days 1 and 3, and ExtraInfo "x".
		/// </summary>
		public static TimeIntervalDefinition Parse(string input)
		{
			TimeIntervalDefinition retVal = null;
			if (!string.IsNullOrEmpty(input))
			{
				var parts = input.Split('#').ToList();
				if (parts.Count > 0)
				{
					var leftParts = parts[0].Split('_').ToList();
					if (leftParts.Count > 0)
					{
						// "none" is matched case-sensitively here, but other spellings such as
						// "NONE" still end up null through the default branch below.
						if (leftParts[0] != "none")
						{
							TimeIntervalBaseType type = TimeIntervalBaseType.Day;
							// The type word is upper-cased first, so "Week" and "WEEK" both match.
							switch (leftParts[0].ToUpper())
							{
								case "DAY":
									type = TimeIntervalBaseType.Day;
									break;

								case "WEEK":
									type = TimeIntervalBaseType.Week;
									break;

								case "MONTH":
									type = TimeIntervalBaseType.Month;
									break;

								case "YEAR":
									type = TimeIntervalBaseType.Year;
									break;

								default:
									return null;
							}

							uint intervalCount = 1;
							if (leftParts.Count > 1)
							{
								// A missing or unparsable count becomes 1, while an explicit "0"
								// parses and stays 0.
								if (!uint.TryParse(leftParts[1], out intervalCount))
								{ intervalCount = 1; }
							}

							WeekDay? day = null;
							if (leftParts.Count > 2)
							{
								int dayNumber = 0;
								if (int.TryParse(leftParts[2], out dayNumber))
								{
									// Only 0 to 6 maps to a WeekDay; any other number leaves Day
									// null.
									if (dayNumber >= 0 && dayNumber <= 6)
									{ day = (WeekDay) dayNumber; }
								}
								else
									day = null;
							}

							uint? dayOrderNumber = null;
							if (leftParts.Count > 3)
							{
								uint orderNumber = 0;
								if (uint.TryParse(leftParts[3], out orderNumber))
								{ dayOrderNumber = orderNumber; }
								else
									dayOrderNumber = null;
							}

							List<WeekDay> affectedDays = new List<WeekDay>();
							if (leftParts.Count > 4)
							{
								List<string> strDays = leftParts[4].Split(',').ToList();
								int affectedDay;
								// Entries that are not integers from 0 to 6 are dropped silently,
								// so "1,9,x,3" yields days 1 and 3.
								affectedDays = strDays.Where(s => int.TryParse(s, out affectedDay) && affectedDay >= 0 && affectedDay <= 6).Select(s => (WeekDay) int.Parse(s)).ToList();
							}

							string info = string.Empty;
							// Only the text between the first and second '#' becomes the info;
							// anything after a second '#' is dropped.
							if (parts.Count > 1)
							{
								info = parts[1];
							}

							retVal = new TimeIntervalDefinition(type, intervalCount, day, dayOrderNumber, affectedDays, info);
						}
					}
				}
			}

			return retVal;
		}

		/// <summary>
		/// Writes the fields in the order Parse reads them; a null Day or DayOrderNumber and an
		/// empty day list become empty segments, so a bare daily rule composes to "day_1___#".
		/// </summary>
		public static string Compose(TimeIntervalDefinition input)
		{
			string retVal;
			if (input != null)
			{
				var parts = new List<string>();

				switch (input.Type)
				{
					case TimeIntervalBaseType.Day:
						parts.Add("day");
						break;

					case TimeIntervalBaseType.Week:
						parts.Add("week");
						break;

					case TimeIntervalBaseType.Month:
						parts.Add("month");
						break;

					case TimeIntervalBaseType.Year:
						parts.Add("year");
						break;

					default:
						parts.Add(input.Type.ToString());
						break;
				}

				parts.Add(input.IntervalCount.ToString());
				parts.Add((input.Day != null ? ((int)input.Day).ToString() : string.Empty));
				parts.Add((input.DayOrderNumber != null ? input.DayOrderNumber.ToString() : string.Empty));
				parts.Add(string.Join(",", input.AffectedDays.Select(d => (int) d)));

				retVal = string.Join("_", parts);
				// The info part is always appended, so the output ends with '#' when ExtraInfo is
				// empty; string.Join also writes a null ExtraInfo as empty text.
				var bigParts = new List<string> {retVal, input.ExtraInfo};
				retVal = string.Join("#", bigParts);
			}
			else
				retVal = "none";

			return retVal;
		}

		public bool Equals(TimeIntervalDefinition other)
		{
			if (other == null) return false;
			if (object.ReferenceEquals(this, other)) return true;

			return this.Type == other.Type
				&& (this.IntervalCount == other.IntervalCount)
				&& (this.Day == other.Day)
				&& (this.DayOrderNumber == other.DayOrderNumber)
				&& object.Equals(this.AffectedDays, other.AffectedDays)
				&& string.Equals(this.ExtraInfo, other.ExtraInfo);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (object.ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != this.GetType()) return false;

			return this.Equals((TimeIntervalDefinition) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// IntervalCount is cast to int unchecked, so counts above int.MaxValue wrap to
				// negative numbers before they are mixed in.
				var hashCode = ((int) this.Type * 397) ^ (int) this.IntervalCount;
				hashCode = (hashCode * 397) ^ this.Day.GetHashCode();
				hashCode = (hashCode * 397) ^ this.DayOrderNumber.GetHashCode();
				hashCode = (hashCode * 397) ^ (this.AffectedDays != null ? this.AffectedDays.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (this.ExtraInfo != null ? this.ExtraInfo.GetHashCode() : 0);
				return hashCode;
			}
		}
	}
}
