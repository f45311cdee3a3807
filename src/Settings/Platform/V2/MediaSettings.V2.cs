/*
 * V2 media branch of three flags, each left out of written XML while false because of
 * DefaultValue(false). Migration from V1 copies only HiddenContentMuting, so
 * NonBlockingMediaDownload and ManageSystemVolume stay false.
 */
using System.Xml;
using System.Xml.Serialization;
using JetBrains.Annotations;
using Lorvalor.Platform.Configuration.Settings.Platform.V1;
using System.ComponentModel;
using Lorvalor.Platform.Configuration.Settings.Serialization;

namespace Lorvalor.Platform.Configuration.Settings.Platform.V2
{
	public class MediaSettings
	{
		[XmlElement]
		[DefaultValue(false)]
		public bool HiddenContentMuting { get; set; }

		[XmlElement]
		[DefaultValue(false)]
		public bool NonBlockingMediaDownload { get; set; }

		[XmlElement]
		[DefaultValue(false)]
		[Browsable(true)] // No reason to translate, because internal xml attribute
		public bool ManageSystemVolume { get; set; }

		public MediaSettings()
		{}

		public MediaSettings([NotNull] PlatformSettingsV1 v1)
		{
			this.HiddenContentMuting = v1.HiddenContentMuting;
		}
	}
}
