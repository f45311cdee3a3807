/*
 * V2 system branch grouping restart, shutdown, download-status and print-queue flags with a nested
 * rule for deleting old content. Each flag's initializer matches its DefaultValue, so a fresh
 * instance writes none of these flags to XML. The V1 constructor replaces every flag with the old
 * top-level value.
 */
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using JetBrains.Annotations;
using Lorvalor.Platform.Configuration.Settings.Platform.V1;
using Lorvalor.Platform.Configuration.Settings.Serialization;

namespace Lorvalor.Platform.Configuration.Settings.Platform.V2
{
	public class SystemSettings
	{
		[XmlElement, DefaultValue(true), Browsable(true)]
		public bool RestartOnScreenResolutionChange { get; set; } = true;

		[XmlElement, DefaultValue(true), Browsable(true)]
		public bool RestartOnPowerModeChange { get; set; } = true;

		[XmlElement, DefaultValue(true), Browsable(true)]
		public bool DisplayRestartPrompt { get; set; } = true;

		[XmlElement, DefaultValue(false), Browsable(true)]
		public bool S5Shutdown { get; set; }

		[XmlElement, DefaultValue(true), Browsable(true)]
		public bool DownloadProgressStatus { get; set; } = true;

		[XmlElement, DefaultValue(true), Browsable(true)]
		public bool RestartOnUptime { get; set; } = true;


		[XmlElement, DefaultValue(false), Browsable(true)]
		public bool PurgePrintQueue { get; set; }


		[XmlElement, Browsable(true)]
		public OldContentDeleteSettings OldContentDelete { get; set; } = new OldContentDeleteSettings();


		public SystemSettings()
		{}

		/// <summary>
		/// Values arrive through XmlBoolean-to-bool conversion; a null v1 throws when
		/// OldContentDeleteSettings reads it.
		/// </summary>
		public SystemSettings([NotNull] PlatformSettingsV1 v1)
		{
			this.OldContentDelete = new OldContentDeleteSettings(v1);
			this.RestartOnScreenResolutionChange = v1.RestartOnScreenResolutionChange;
			this.RestartOnPowerModeChange = v1.RestartOnPowerModeChange;
			this.DisplayRestartPrompt = v1.DisplayRestartPrompt;
			this.S5Shutdown = v1.S5Shutdown;
			this.DownloadProgressStatus = v1.DownloadProgressStatus;
			this.RestartOnUptime = v1.RestartOnUptime;
			this.PurgePrintQueue = v1.PurgePrintQueue;
		}


		/// <summary>
		/// Written as months and percent attributes on the OldContentDelete element rather than as
		/// child elements.
		/// </summary>
		public class OldContentDeleteSettings
		{
			public OldContentDeleteSettings()
			{}

			public OldContentDeleteSettings([NotNull] PlatformSettingsV1 v1)
			{
				this.Months = v1.DeleteOldContentInMonths;
				// Copied as is, so a V1 file without DeleteOldContentInPercent migrates to Percent
				// 0 instead of the default 10.
				this.Percent = v1.DeleteOldContentInPercent;
			}


			/// <summary>
			/// Values equal to their DefaultValue are omitted when written, so an all-default
			/// element appears with no attributes.
			/// </summary>
			[XmlAttribute("months"), DefaultValue(6), Browsable(true)]
			public int Months { get; set; } = 6;

			[XmlAttribute("percent"), DefaultValue(10), Browsable(true)]
			public int Percent { get; set; } = 10;
		}
	}
}
