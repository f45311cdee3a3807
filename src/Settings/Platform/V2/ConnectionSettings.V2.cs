/*
 * Holds the V2 connection settings and expands them on demand into communicator configuration.
 * Only the software ID and the two URIs reach XML. The low-level module list is rebuilt from those
 * URIs on every read, and the high-level communicator is a fixed object that refers to low-level
 * modules by ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using JetBrains.Annotations;
using Lorvalor.Platform.Configuration.Enums.Paths;
using Lorvalor.Platform.Configuration.Parser;
using Lorvalor.Platform.Configuration.Settings.Platform.V1;
using Lorvalor.Platform.Configuration.Settings.Serialization;
using Lorvalor.Platform.Configuration.Types.Settings;
using SettingsNode = Lorvalor.Platform.Configuration.Types.Settings.SettingsNode;

namespace Lorvalor.Platform.Configuration.Settings.Platform.V2
{
	public class ConnectionSettings
	{
		[XmlElement]
		public string SoftwareId { get; set; }

		[XmlElement]
		public XmlUri MessagingUri { get; set; }

		[XmlElement]
		public XmlUri DownloadUri { get; set; }

		/// <summary>
		/// Returns a new list on each read, so changes made to it are not kept, and it looks up the
		/// temp folder path through Confman.PathDirectory each time.
		/// </summary>
		[XmlIgnore]
		public List<CommunicationLowLevelSettings> ServerCommunicatorLowLevelModules
		{
			get
			{
				// If either URI is missing, the caller gets null rather than a module with half
				// its settings.
				if (this.MessagingUri == null) { return null; }
				if (this.DownloadUri == null) { return null; }

				// One module whose ID, SettingsReceiver01, is the name DefaultServerCommunicator
				// gives as its settings downloader. Its inner tree, under an empty root name,
				// holds the download URI, the temp folder and two queues: a durable one (Durable
				// True, AutoDelete False) and an immediate one (Durable False, AutoDelete True),
				// each bound through a key-to-pattern dictionary. Flags are stored as the strings
				// "True" and "False" from bool.ToString(), and {SWID} stays a literal placeholder.
				return new List<CommunicationLowLevelSettings>
				{
					new CommunicationLowLevelSettings
					(
						//
						// Module key
						//
						type: "RabbitMQCommunicator_RequestDownloadUri",

						//
						// RabbitMQ source
						//
						id: "SettingsReceiver01",

						//
						// Communicator configuration
						//
						innerModuleSettings: new SettingsNode
						(
							string.Empty, new List<SettingsNode>
							{
								//
								// Source for download uri
								//
								new SettingsNode
								(
									"DownloadUri", (string)this.DownloadUri
								),

								new SettingsNode
								(
									"TempLocation", (string)Confman.PathDirectory.GetFolderPath(KnownFolder.Temp)
								),

								//
								// Communication (queue) configuration ...
								//
								new SettingsNode
								(
									"Queues",
									new List<SettingsNode>
									{
										//
										// Durable queue configuration...
										//
										new SettingsNode
										(
											"QueueDurable",
											new List<SettingsNode>
											{
												new SettingsNode("Name", "qclient.{SWID}.d"),

												new SettingsNode("Durable", true.ToString()),

												new SettingsNode("Exclusive", false.ToString()),

												new SettingsNode("AutoDelete", false.ToString()),

												InnerSettingsParser.GetNodeFromDictionary("BindDefinitions", new Dictionary<string, string>
												{
													{ "xclient", "{SWID}.*.d" },
												}),
											}
										),

										//
										// Immediate queue configuration...
										//
										new SettingsNode
										(
											"QueueImmediate",
											new List<SettingsNode>
											{
												new SettingsNode("Name", "qclient.{SWID}.i"),

												new SettingsNode("Durable", false.ToString()),

												new SettingsNode("Exclusive", false.ToString()),

												new SettingsNode("AutoDelete", true.ToString()),

												InnerSettingsParser.GetNodeFromDictionary("BindDefinitions", new Dictionary<string, string>
												{
													{ "xpresence", "{SWID}" },
													{ "xclient", "{SWID}.*.i" },
													{ "xserver", "{SWID}.activity" }
												}),
											}
										),
									}
								),
							}
						),

						//
						// Module connection configuration
						//
						connectionUri: this.MessagingUri,
						loginDetails: null,
						keepConnection: true,
						timeout: TimeSpan.Zero
					),
				};
			}
		}

		/// <summary>
		/// Get-only with an initializer, so one instance lasts as long as the object and never
		/// reaches XML. It points at SettingsReceiver01 above; no modules named UpdateChecker01 or
		/// ErrorReporter01 are built in this class.
		/// </summary>
		[XmlIgnore]
		public CommunicationHighLevelSettings DefaultServerCommunicator { get; } = new CommunicationHighLevelSettings
		(
			type: "HighLevelCommunicator",
			id: "BasicServerCommunicator01",
			innerModuleSettings: null,
			//
			// Source modules handled by the high level communicator

			settingsDownloaderLowLevelModuleName: "SettingsReceiver01",
			checkForUpdatesLowLevelModuleName: "UpdateChecker01",
			messageReporterLowLevelModuleName: "ErrorReporter01",
			timeout: TimeSpan.Zero
		);
		
		/// <summary>
		/// XmlSerializer needs this constructor. It leaves all three properties null, so the module
		/// list is null until both URIs are set.
		/// </summary>
		public ConnectionSettings()
		{}

		/// <summary>
		/// Migration from the old layout; only the first low-level module is used, and an empty
		/// old array leaves both URIs null.
		/// </summary>
		public ConnectionSettings([NotNull] PlatformSettingsV1 v1)
		{
			this.SoftwareId = v1.SoftwareId;

			// A null V1 array makes FirstOrDefault throw ArgumentNullException.
			ServerCommunicatorLowLevelModule low_level_server_communicator = v1.ServerCommunicatorLowLevelModules.FirstOrDefault();

			this.MessagingUri = low_level_server_communicator?.ConnectionUri;
			// Expects the first module's Inner to be non-null, as its V1 initializer makes it.
			this.DownloadUri = low_level_server_communicator?.Inner.DownloadUri;
		}
	}
}
