/*
 * V2 update branch with one flag for restarting after an update. It defaults to true, is omitted
 * from XML while true, and migration copies the V1 value.
 */
using System.Xml;
using System.Xml.Serialization;
using JetBrains.Annotations;
using Lorvalor.Platform.Configuration.Settings.Platform.V1;
using System.ComponentModel;

namespace Lorvalor.Platform.Configuration.Settings.Platform.V2
{
	public class UpdateSettings
	{
		[XmlElement]
		[DefaultValue(true)]
		public bool RestartAfterUpdate { get; set; } = true;


		public UpdateSettings()
		{}

		public UpdateSettings([NotNull] PlatformSettingsV1 v1)
		{
			this.RestartAfterUpdate = v1.RestartAfterUpdate;
		}
	}
}
