/*
 * Receives the current and the new platform settings and returns a boolean outcome.
 */
using Lorvalor.Platform.Configuration.Settings;

namespace Lorvalor.Platform.Configuration.Interfaces
{
    public interface IPlatformSettingsProcessor
    {
        bool Process(PlatformSettings currentSettings, PlatformSettings newSettings);
    }
}
