/*
 * Metadata for a set of settings: version, creation and update times, source, and device location,
 * name and city. The values cannot change after construction.
 */
using System;
using Lorvalor.Platform.Common.Interfaces;
using Newtonsoft.Json;

namespace Lorvalor.Platform.Configuration.Types.Settings
{
    public class SettingsInfo
    {
        public string Version { get; }

        /// <summary>
        /// Non-nullable, unlike Updated, so it always holds a time.
        /// </summary>
        public DateTime Created { get; }

        public string Source { get; }

        public DateTime? Updated { get; }

        public string Location { get; }

        public string DeviceName { get; }

        public string DeviceCity { get; }

        /// <summary>
        /// Gives empty strings for version and source and the current local time for Created.
        /// Updated, Location, DeviceName and DeviceCity stay null.
        /// </summary>
        public SettingsInfo()
        {
            Version = string.Empty;
            Created = DateTime.Now;
            Source = string.Empty;
        }

        public SettingsInfo(string version, DateTime created, string source, DateTime? updated, string location, string deviceName, string deviceCity)
        {
            Version = version;
            Created = created;
            Source = source;
            Updated = updated;
            Location = location;
            DeviceName = deviceName;
            DeviceCity = deviceCity;
        }
    }
}
