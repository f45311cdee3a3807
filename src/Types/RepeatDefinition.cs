/*
 * Holds an optional repetition window with start, end, interval and repeat count; any part may be
 * null, and the default constructor leaves all four unset.
 */
using System;

namespace Lorvalor.Platform.Configuration.Types
{
	public class RepeatDefinition
	{
		public DateTime? Start { get; private set; }
		public DateTime? End { get; private set; }
		public TimeSpan? Interval { get; private set; }
		public long? RepeatCount { get; private set; }

		public RepeatDefinition()
		{
			this.Start = null;
			this.End = null;
			this.Interval = null;
			this.RepeatCount = null;
		}

		public RepeatDefinition(DateTime? start, DateTime? end, TimeSpan? interval, long? repeatCount = null)
		{
			this.Start = start;
			this.End = end;
			this.Interval = interval;
			this.RepeatCount = repeatCount;
		}
	}
}
