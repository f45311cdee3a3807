using JetBrains.Annotations;
using Lorvalor.Platform.Common.Types;
using Lorvalor.Platform.Configuration.Settings.Platform.V1;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Lorvalor.Platform.Configuration.Settings.Platform.V2
{
	public class ScannerSettings
	{
		[XmlElement
		, DefaultValue(null)
		, Browsable(true) // No reason to translate, because internal xml attribute
		]
		public string Name { get; set; }

		[XmlElement
		, DefaultValue(ScannerDriverType.Auto)
		, Browsable(true) // No reason to translate, because internal xml attribute
		]
		public ScannerDriverType Driver { get; set; }

		public ScannerSettings()
		{ }

		/// <summary>
		/// Both values are copied unchanged from the flat old scanner fields, so a null name stays
		/// null.
		/// </summary>
		public ScannerSettings([NotNull] PlatformSettingsV1 v1)
		{
			this.Name = v1.ScannerName;
			this.Driver = v1.ScannerDriver;
		}
	}
}
