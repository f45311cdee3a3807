/*
 * V2 logging branch with a single debug flag, which XmlSerializer omits while it is false. The V1
 * constructor copies the old Debug value through XmlBoolean's conversion to bool.
 */
using System.Xml;
using System.Xml.Serialization;
using JetBrains.Annotations;
using Lorvalor.Platform.Configuration.Settings.Platform.V1;
using Lorvalor.Platform.Configuration.Settings.Serialization;
using System.ComponentModel;

namespace Lorvalor.Platform.Configuration.Settings.Platform.V2
{
	public class LoggingSettings
	{
		[XmlElement, DefaultValue(false), Browsable(true)] // No reason to translate, because internal xml attribute
		public bool Debug { get; set; }


		public LoggingSettings()
		{}

		public LoggingSettings([NotNull] PlatformSettingsV1 v1)
		{
			this.Debug = v1.Debug;
		}
	}
}
