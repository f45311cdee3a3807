/*
 * Flat version-1 settings document that XmlSerializer reads and writes under a Settings root,
 * reporting V1 through IVersionedSettings. XmlSerializer constructs the object before applying
 * elements, so property initializers stand wherever the XML omits an element. V2 branch classes
 * take this object in constructors and copy selected values into their grouped settings.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Lorvalor.Platform.Common.Types;
using Lorvalor.Platform.Configuration.Settings.Interfaces;
using Lorvalor.Platform.Configuration.Settings.Migration;
using Lorvalor.Platform.Configuration.Settings.Serialization;

namespace Lorvalor.Platform.Configuration.Settings.Platform.V1
{
	[XmlRoot("Settings")]
	public class PlatformSettingsV1 : IVersionedSettings
	{
		/// <summary>
		/// Get-only, so XmlSerializer neither writes nor reads it; the version comes from the type,
		/// not from anything in the file.
		/// </summary>
		public PlatformSettingsVersion Version => PlatformSettingsVersion.V1;

		[XmlElement("SoftwareID")]
		public string SoftwareId { get; set; }

		/// <summary>
		/// XmlSerializer leaves the element out of written XML while the value equals DefaultValue
		/// 0, which is also what an absent element gives.
		/// </summary>
		[XmlElement, DefaultValue(0)]
		public int CefRemoteDebuggingPort { get; set; }

		/// <summary>
		/// XmlBoolean converts implicitly from bool, which lets these initializers use bool
		/// literals.
		/// </summary>
		[XmlElement]
		public XmlBoolean Debug { get; set; } = false;


		[XmlElement]
		public XmlBoolean EnableFlash { get; set; } = true;


		/// <summary>
		/// No initializer, so an absent element gives 0, and migration carries that 0 into the V2
		/// percent, whose own default is 10.
		/// </summary>
		[XmlElement]
		public int DeleteOldContentInPercent { get; set; }


		[XmlElement, DefaultValue(true)]
		public XmlBoolean CefAllowCache { get; set; } = true;

		[XmlElement]
		public XmlBoolean CefDisablePinch { get; set; } = false;

		[XmlElement]
		public XmlBoolean CefMuteAudio { get; set; } = false;

		[XmlElement]
		public XmlBoolean AllowInsecureApi { get; set; } = false;

		[XmlElement]
		public XmlBoolean HiddenContentMuting { get; set; } = false;


		[XmlElement]
		public int DeleteOldContentInMonths { get; set; } = 6;

		[XmlElement]
		public XmlBoolean RestartOnScreenResolutionChange { get; set; } = true;

		[XmlElement, DefaultValue(true)]
		public XmlBoolean RestartOnPowerModeChange { get; set; } = true;

		[XmlElement, DefaultValue(true)]
		public XmlBoolean DisplayRestartPrompt { get; set; } = true;

		[XmlElement]
		public XmlBoolean S5Shutdown { get; set; } = false;

		[XmlElement]
		public XmlBoolean RestartAfterUpdate { get; set; } = true;

		[XmlElement]
		public XmlBoolean WindowedMode { get; set; } = false;

		/// <summary>
		/// Migration copies ResolutionX/Y to the V2 window's Width/Height and PositionX/Y to
		/// Left/Top; these defaults equal the V2 ones.
		/// </summary>
		[XmlElement]
		public double ResolutionX { get; set; } = 1024;

		[XmlElement]
		public double ResolutionY { get; set; } = 768;

		[XmlElement]
		public double PositionX { get; set; } = 150;

		[XmlElement]
		public double PositionY { get; set; } = 150;


		/// <summary>
		/// V2 windows default Borderless to true, but migration copies this value, so a migrated
		/// default stays false.
		/// </summary>
		[XmlElement]
		public XmlBoolean Borderless { get; set; } = false;

		[XmlElement]
		public XmlBoolean AlwaysOnTop { get; set; } = false;

		[XmlElement]
		public string AdminPin { get; set; } = "60020";

		[XmlElement]
		public string ModPin { get; set; } = "60021";

		[XmlElement]
		public string UserPin { get; set; } = "60200";

		[XmlElement]
		public string BarcodePortName { get; set; } = "auto";

		[XmlElement]
		public int BarcodeBaudRate { get; set; } = 57600;

		[XmlElement]
		public XmlBoolean BarcodeHangDetection { get; set; } = true;

		[XmlElement]
		public string BarcodeNewLine { get; set; } = "\r\n";

		[XmlElement]
		public string BarcodeBeep { get; set; } = "on";

		[XmlElement]
		public XmlBoolean DisableAdministrativeTools { get; set; } = true;

		/// <summary>
		/// XmlSerializer replaces this default array when the XML holds the element, and migration
		/// reads only the first entry. The download URI keeps {SWID} and {Version} as literal text.
		/// </summary>
		[XmlArray, XmlArrayItem("LowLevelModule")]
		public ServerCommunicatorLowLevelModule[] ServerCommunicatorLowLevelModules { get; set; } = new[]
		{
			new ServerCommunicatorLowLevelModule
			{
				// XmlUri is assigned a Uri here and a plain string below, through implicit
				// conversions.
				ConnectionUri = new Uri("amqps://mq.vendor.example:5671/"),

				Inner = new ServerCommunicatorLowLevelModule.InnerModuleSettings
				{
					DownloadUri = "https://server.vendor.example/app-server/device/generator/{SWID}/{Version}"
				}
			}
		};

		[XmlElement, Browsable(true)]
		public string DocumentViewerZipEncoding { get; set; } = "cp852";

		[XmlElement, DefaultValue(false)]
		public XmlBoolean CefEnableNativePdf { get; set; } = false;

		[XmlElement, DefaultValue(false)]
		public XmlBoolean CefDisableDownloads { get; set; } = false;


		[XmlElement, DefaultValue(true)]
		public XmlBoolean CefDisableGpuCompositing { get; set; } = true;


		[XmlElement, DefaultValue(true)]
		public XmlBoolean CefDisableAcceleredVideoDecode { get; set; } = true;

		[XmlElement, DefaultValue(true)]
		public XmlBoolean DownloadProgressStatus { get; set; } = true;

		[XmlElement, DefaultValue(true)]
		public XmlBoolean RestartOnUptime { get; set; } = true;

		[XmlElement, DefaultValue(false)]
		public XmlBoolean PurgePrintQueue { get; set; } = false;

		[XmlElement]
		public string BarcodeHwId { get; set; }

		[XmlElement]
		public string Profiler { get; set; }

		//
		// Scanner

		[XmlElement
		, DefaultValue(null)
		]
		public string ScannerName { get; set; }
		
		/// <summary>
		/// DefaultValue only decides whether XmlSerializer writes the element; with no initializer,
		/// an absent element leaves the enum's zero value.
		/// </summary>
		[XmlElement
		, DefaultValue(ScannerDriverType.Auto)
		]
		public ScannerDriverType ScannerDriver { get; set; }
	}
}
