/*
 * Mutable contract of a duration, a play flag and a volume, whose ToString prints them as, for
 * example, PlaybackInformationSettingsContract: {duration:30,play:True,volume:1}.
 */
using Lorvalor.Platform.Common;
using Newtonsoft.Json;

namespace Lorvalor.Platform.Configuration.Types.Schedule
{
	public class PlaybackInformationSettingsContract
	{

		#region ATTRIBUTES

		public int Duration { get; set; }

		public bool Play { get; set; }

		public double Volume { get; set; }

		#endregion

		public override string ToString()
		{
			return GetType().Name + ": {duration:" + Duration + ",play:" + Play + ",volume:" + Volume + "}";
		}
	}
}
