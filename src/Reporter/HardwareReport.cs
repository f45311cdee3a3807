/*
 * Serializable record of a serial number and a BIOS description; both properties carry a not-null
 * annotation.
 */
using System;
using System.ComponentModel;
using JetBrains.Annotations;

namespace Lorvalor.Platform.Configuration.Reporter
{
	[Serializable]
	[ImmutableObject(false)]
	public class HardwareReport
	{
		[NotNull] public string SerialNumber { get; set; }
		[NotNull] public string BiosInfo { get; set; }
	}
}
