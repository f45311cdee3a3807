/*
 * Extends SettingsBase, which receives the type, id and inner module settings. It adds three
 * module names for settings download, update checks and message reporting, plus a timeout. All
 * four added values are get-only and set once in the constructor, and Timeout is nullable, so it
 * can be left unset.
 */
using System;

namespace Lorvalor.Platform.Configuration.Types.Settings
{
    public class CommunicationHighLevelSettings : SettingsBase
    {
        public TimeSpan? Timeout { get; }
        public string SettingsDownloaderLowLevelModuleName { get; }
        public string CheckForUpdatesLowLevelModuleName { get; }
        public string MessageReporterLowLevelModuleName { get; }

        public CommunicationHighLevelSettings(string type, string id, object innerModuleSettings, string settingsDownloaderLowLevelModuleName, string checkForUpdatesLowLevelModuleName, string messageReporterLowLevelModuleName, TimeSpan? timeout) : base(type, id, innerModuleSettings)
        {
            SettingsDownloaderLowLevelModuleName = settingsDownloaderLowLevelModuleName;
            CheckForUpdatesLowLevelModuleName = checkForUpdatesLowLevelModuleName;
            MessageReporterLowLevelModuleName = messageReporterLowLevelModuleName;
            Timeout = timeout;
        }
    }
}
