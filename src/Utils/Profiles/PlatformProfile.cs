/*
 * Binds one data folder and resolves each known platform folder and file beneath it. Folder paths
 * are built recursively: most KnownFolder values are a subpath of another known folder, ending at
 * the data folder itself, while Temp uses the system temp directory. The three settings-file paths
 * are chosen once in the constructor, preferring whichever candidate name exists on disk at that
 * moment, and GetFilePath then returns them unchanged. IsCurrent uses object equality with the
 * selected profile, so only the same instance counts as current.
 */
using Lorvalor.Platform.Configuration.Enums.Paths;
using Lorvalor.Platform.Configuration.Settings;
using System;
using System.IO;
using System.Linq;
using Lorvalor.Platform.Common.Types.Modern;

namespace Lorvalor.Platform.Configuration.Utils.Profiles
{
	public class PlatformProfile
	{
		/// <summary>
		/// Resolved only at construction; a file created later under the other candidate name is
		/// not picked up until a new instance is built.
		/// </summary>
		private readonly FilePath _platformSettingsFile;
		private readonly FilePath _contentSettingsFile;
		private readonly FilePath _serverMessageFile;

		public string DataFolder { get; }
		public bool IsCurrent => Equals(Confman.ProfileManager.SelectedProfile);

		public PlatformProfile(string dataFolder)
		{
			DataFolder = dataFolder;

			// In each pair the first name wins when both exist, and is also used when neither
			// exists, so a fresh folder gets the first name.
			_platformSettingsFile = GetBestFilename(new[] { GetFolderPath(KnownFolder.LorvalorPlatform, "PlatformSettings.xml"),
															GetFolderPath(KnownFolder.LorvalorPlatform, "client_settings.xml") });

			_contentSettingsFile = GetBestFilename(new[] { GetFolderPath(KnownFolder.LorvalorPlatform, "ContentSettings.json"),
															GetFolderPath(KnownFolder.LorvalorPlatform, "settings.json") });

			_serverMessageFile = GetBestFilename(new[] { GetFolderPath(KnownFolder.LorvalorPlatform, "ServerMessage.json"),
															GetFolderPath(KnownFolder.LorvalorPlatform, "serverMessage.json") });
		}

		public FilePath GetFolderPath(KnownFolder folder, string pathSubfix)
		{
			return new FilePath(Path.Combine(GetFolderPath(folder), pathSubfix));
		}

		public FilePath GetFolderPath(KnownFolder folder)
		{
			switch (folder)
			{
				case KnownFolder.LorvalorPlatform:
					// Returned exactly as given, so a trailing backslash supplied by
					// ProfileManager stays in every derived path.
					return (FilePath)DataFolder;
				case KnownFolder.CefCaches:
					return GetFolderPath(KnownFolder.LorvalorPlatform, "CefCache");
				case KnownFolder.Content:
					return GetFolderPath(KnownFolder.LorvalorPlatform, "Content");
				case KnownFolder.Subtitles:
					return GetFolderPath(KnownFolder.Content, "Subtitles");
				case KnownFolder.Log:
					return GetFolderPath(KnownFolder.LorvalorPlatform, "Log");
				case KnownFolder.DumpStorage:
					// Chains resolve recursively: DumpStorage goes to Log, which goes to the data
					// folder, giving <data>\Log\Dumps.
					return GetFolderPath(KnownFolder.Log, "Dumps");
				case KnownFolder.Analytics:
					return GetFolderPath(KnownFolder.LorvalorPlatform, "Analytics");
				case KnownFolder.KioskDocuments:
					return GetFolderPath(KnownFolder.Content, "KioskDocuments");
				case KnownFolder.KioskDocumentsDownload:
					return GetFolderPath(KnownFolder.KioskDocuments, "Download");
				case KnownFolder.KioskDocumentsZip:
					// The backslash is written into the suffix, so this path uses Windows
					// separators.
					return GetFolderPath(KnownFolder.KioskDocuments, "Download\\Zip");
				case KnownFolder.ErrorPages:
					return GetFolderPath(KnownFolder.LorvalorPlatform, "ErrorPages");
				case KnownFolder.Components:
					return GetFolderPath(KnownFolder.Content, "Components");
				case KnownFolder.Temp:
					// Temp ignores the data folder, so every profile shares it, and resolving it
					// creates the directory.
					return GetTempPath();
				case KnownFolder.UserLogs:
					return GetFolderPath(KnownFolder.LorvalorPlatform, "UserLogs");
				case KnownFolder.KioskDownloads:
					return GetFolderPath(KnownFolder.Content, "Downloads");
				case KnownFolder.KioskConversion:
					return GetFolderPath(KnownFolder.Content, "Conversions");
				case KnownFolder.UserScriptsWakeUpEarly:
					return GetFolderPath(KnownFolder.LorvalorPlatform, @"UserScripts\WakeUpEarly");
				case KnownFolder.UserScriptsWakeUpWell:
					return GetFolderPath(KnownFolder.LorvalorPlatform, @"UserScripts\WakeUpWell");
				default:
					// Any KnownFolder value not listed above ends here.
					throw new ArgumentException($"Known folder {folder} is not supported.");
			}
		}

		public FilePath GetFilePath(KnownFile file)
		{
			switch (file)
			{
				case KnownFile.CrashLog:
					// The {PID} token is returned unreplaced inside the file name.
					return GetFolderPath(KnownFolder.Log, "Crash_{PID}.txt");
				case KnownFile.CefConsoleLog:
					return GetFolderPath(KnownFolder.Log, "CefConsole.txt");
				case KnownFile.ContentSettings:
					return _contentSettingsFile;
				case KnownFile.PlatformSettings:
					return _platformSettingsFile;
				case KnownFile.ServerMessage:
					return _serverMessageFile;
				case KnownFile.NetworkBat:
					// Points into the Windows directory rather than the profile, so it is the same
					// for every profile.
					return (FilePath)Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "network.bat");
				case KnownFile.ExecutableTrust:
					return GetFolderPath(KnownFolder.LorvalorPlatform, "ExecutableTrust.txt");
				default:
					throw new ArgumentException($"Known file {file} is not supported.");
			}
		}

		public override string ToString()
		{
			return "PlatformProfile [" + DataFolder + "]";
		}

		private static FilePath GetTempPath()
		{
			// Creates the folder when absent; errors from Directory calls still reach the caller,
			// since the catch only rethrows.
			var tempPath = Path.Combine(Path.GetTempPath(), "LorvalorPlatform");

			try
			{
				if (!Directory.Exists(tempPath))
				{
					Directory.CreateDirectory(tempPath);
				}

				return (FilePath)tempPath;
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// E.g. if only client_settings.xml exists it is returned; if neither file exists,
		/// PlatformSettings.xml is returned although missing.
		/// </summary>
		private FilePath GetBestFilename(FilePath[] filePaths)
		{
			if (filePaths.Length == 0)
			{
				throw new ArgumentException(nameof(filePaths));
			}

			return filePaths.FirstOrDefault(fn => File.Exists(fn)) ?? filePaths[0];
		}

		public PlatformSettings GetPlatformSettings()
		{
			// Reads through the path chosen at construction, with null passed as the second
			// argument.
			return SettingsManager.ReadPlatformSettingsFromFile(GetFilePath(KnownFile.PlatformSettings), null);
		}
	}
}
