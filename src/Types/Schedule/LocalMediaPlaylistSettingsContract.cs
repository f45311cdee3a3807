/*
 * Settable data shape that feeds LocalMediaPlaylistSettings: its enum properties carry
 * ValueConverter attributes naming converters from strings to Stretch, LocalMediaSortStrategy and
 * SortDirection, while Limit and Deep are plain integers.
 */
using System.Windows.Media;
using Lorvalor.Platform.Common.Attributes;
using Lorvalor.Platform.Common.Shared.Ui.Converters;
using Lorvalor.Platform.Configuration.Converters;
using Lorvalor.Platform.Configuration.Enums.LocalMedia;
using Lorvalor.Platform.Configuration.Types.Schedule;

namespace Lorvalor.Platform.Configuration.Types.Schedule
{
	public class LocalMediaPlaylistSettingsContract
	{
		[ValueConverter(typeof(StringToEnumConverter<Stretch>))]
		public Stretch Stretching { get; set; }

		public LocalMediaPlaylistSettingsContract()
		{

		}

		/// <summary>
		/// Any integer is accepted here; the settings constructor replaces zero, negative or
		/// too-large limits.
		/// </summary>
		public int Limit { get; set; }

		[ValueConverter(typeof(StringToEnumConverter<LocalMediaSortStrategy>))]
		public LocalMediaSortStrategy Order { get; set; }

		[ValueConverter(typeof(StringToSortDirectionConverter))]
		public SortDirection Sequence { get; set; }

		public int Deep { get; set; }

		public LocalMediaExtensionsSettingsContract Extensions { get; set; }
	}
}
