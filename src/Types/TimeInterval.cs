/*
 * Stores a start and an end TimeSpan as given; the constructor does not check their order.
 */
using System;

namespace Lorvalor.Platform.Configuration.Types
{
	public class TimeInterval
	{
		public TimeSpan StartTime { get; private set; }
		public TimeSpan EndTime { get; private set; }

		public TimeInterval(TimeSpan startTime, TimeSpan endTime)
		{
			this.StartTime = startTime;
			this.EndTime = endTime;
		}
	}
}
