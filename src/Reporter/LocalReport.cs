/*
 * Captures time-zone and culture details and formats them into one summary line.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Lorvalor.Platform.Configuration.Reporter
{
	[Serializable]
	[ImmutableObject(false)]
	public class LocalReport
	{
		public TimeZoneInfo Timezone { get; set; }
		public bool IsDaylightSaving { get; set; }
		public string TimezoneName { get; set; }
		public TimeSpan TimeOffset { get; set; }

		public CultureInfo Culture { get; set; }
		public CultureInfo UiCulture { get; set; }


		public override string ToString()
		{
			var sign = this.TimeOffset < TimeSpan.Zero ? "-" : "+";
			// Sign and magnitude are split because TimeSpan components share the offset's sign:
			// -3:30 has Hours -3 and Minutes -30, and Math.Abs with D2 turns them into
			// "UTC-03:30".
			var time_offset = string.Format("{0}; UTC{1}{2:D2}:{3:D2}", this.TimezoneName, sign, Math.Abs(this.TimeOffset.Hours), Math.Abs(this.TimeOffset.Minutes));
			var culture = string.Format("{0} ({1})", this.Culture, this.UiCulture);

			return string.Format("Timezone: {0}, Culture: {1}", time_offset, culture);
		}
	}
}
