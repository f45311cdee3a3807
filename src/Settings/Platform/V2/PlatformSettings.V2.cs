/*
 * Root of the V2 settings document, serialized as a Settings element with a version attribute and
 * one child element per settings branch. Every branch is created by an initializer, so branches
 * absent from the XML keep their defaults. The internal constructor migrates a V1 document by
 * building each branch from it, and Localization is the one branch it leaves at its default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Lorvalor.Platform.Configuration.Settings.Interfaces;
using Lorvalor.Platform.Configuration.Settings.Migration;

namespace Lorvalor.Platform.Configuration.Settings.Platform.V2
{
	[XmlRoot("Settings")]
	public class PlatformSettingsV2 : IVersionedSettings
	{
		[XmlAttribute("version")]
		public PlatformSettingsVersion Version
		{
			get
			{
				return PlatformSettingsVersion.V2;
			}

			// The setter exists so XmlSerializer reads the attribute, and any value other than V2
			// throws ArgumentException. A document without the attribute is still read, because
			// the setter is then never called.
			set
			{
				if (value != PlatformSettingsVersion.V2)
					throw new ArgumentException();
			}
		}

		[XmlElement]
		public ConnectionSettings Connection { get; set; } = new ConnectionSettings();

		[XmlElement]
		public LocalizationSettings Localization { get; set; } = new LocalizationSettings();

		[XmlElement, Browsable(true)]
		public LoggingSettings Logging { get; set; } = new LoggingSettings();

		[XmlElement, Browsable(true)]
		public SystemSettings System { get; set; } = new SystemSettings();

		[XmlElement, Browsable(true)]
		public AdministrativeToolsSettings AdministrativeTools { get; set; } = new AdministrativeToolsSettings();

		[XmlElement]
		public UpdateSettings Update { get; set; } = new UpdateSettings();

		[XmlArray, XmlArrayItem("Window")]
		public List<TargetWindowSettings> Windows { get; set; } = new List<TargetWindowSettings>();
		[XmlElement, Browsable(true)]
		public MediaSettings Media { get; set; } = new MediaSettings();

		[XmlElement, Browsable(true)]
		public BarcodeSettings Barcode { get; set; } = new BarcodeSettings();

		[XmlElement, Browsable(true)]
		public BrowserSettings Browser { get; set; } = new BrowserSettings();

		[XmlElement, Browsable(true)]
		public ScannerSettings Scanner { get; set; } = new ScannerSettings();

		//
		//
		// WARNING: NEW SETTINGS BRANCHES MUST BE PLACED ABOVE THIS WARNING MESSAGE
		//
		//

		public PlatformSettingsV2()
		{}

		/// <summary>
		/// Internal, so migration can only be started inside this assembly; a null v1 throws as
		/// soon as ConnectionSettings reads it.
		/// </summary>
		internal PlatformSettingsV2(Platform.V1.PlatformSettingsV1 v1)
		{
			this.Connection = new ConnectionSettings(v1);
			this.Logging = new LoggingSettings(v1);
			this.System = new SystemSettings(v1);
			this.AdministrativeTools = new AdministrativeToolsSettings(v1);
			this.Update = new UpdateSettings(v1);

			// V1 describes a single window, so it becomes exactly one entry, named display1 by the
			// TargetWindowSettings constructor.
			this.Windows = new List<TargetWindowSettings> { new TargetWindowSettings(v1) };

			this.Media = new MediaSettings(v1);
			this.Barcode = new BarcodeSettings(v1);
			this.Browser = new BrowserSettings(v1);
			this.Scanner = new ScannerSettings(v1);
		}
	}
}
