/*
 * Replaces the {CITY}, {NAME}, {LOCATION} and {DEVICEID} tokens in a URL with URL-encoded device
 * values. The values are read once, when the class is first used, so later changes to
 * GlobalSettings do not show up.
 */
using System;
using System.Linq;
using Lorvalor.Platform.Configuration.Settings;
using System.Web;

namespace Lorvalor.Platform.Configuration.Utils
{
	public static class UrlUtils
	{
		private static readonly Tuple<string, string>[] REPLACED_ENTITIES = new[] {
			new Tuple<string,string>("{CITY}", HttpUtility.UrlEncode(GlobalSettings.Instance.DeviceCity)),
			new Tuple<string,string>("{NAME}", HttpUtility.UrlEncode (GlobalSettings.Instance.DeviceName)),
			new Tuple<string,string>("{LOCATION}", HttpUtility.UrlEncode (GlobalSettings.Instance.DeviceLocation)),
			new Tuple<string,string>("{DEVICEID}", HttpUtility.UrlEncode (GlobalSettings.Instance.SoftwareId)),
		};

		public static string Update(string originalUrl)
		{
			// Replacements run in array order and are case-sensitive; e.g. "?c={CITY}" with city
			// "New York" becomes "?c=New+York".
			return REPLACED_ENTITIES.Aggregate(originalUrl, (current, entity) => current.Replace(entity.Item1, entity.Item2));
		}
	}
}
