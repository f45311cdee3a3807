/*
 * Pairs repetition settings with an optional duration, storing both exactly as passed.
 */
using System;

namespace Lorvalor.Platform.Configuration.Types
{
	public class RunDefinition
	{
		public RepeatDefinition RepeatSettings { get; private set; }
		public TimeSpan? Duration { get; private set; }

		public RunDefinition(RepeatDefinition repeatSettings, TimeSpan? duration)
		{
			this.RepeatSettings = repeatSettings;
			this.Duration = duration;
		}
	}
}
