/*
 * Holds optional created and updated timestamps and renders them as one readable line for a
 * report.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Lorvalor.Platform.Configuration.Reporter
{
	[Serializable]
	[ImmutableObject(false)]
	public class ContentSettingsReport
	{
		private const string DATE_FORMAT = "G";

		public DateTime? Created { get; set; }
		public DateTime? Updated { get; set; }


		public override string ToString()
		{
			// A null timestamp prints as "(unknown)"; otherwise "G" gives the current culture's
			// short date followed by its long time.
			var created = Created?.ToString(DATE_FORMAT, CultureInfo.CurrentCulture) ?? "(unknown)";
			var updated = Updated?.ToString(DATE_FORMAT, CultureInfo.CurrentCulture) ?? "(unknown)";

			return string.Format("Created: {0}, Updated: {1}", created, updated);
		}

	}
}
