/*
 * Lets a settings object report the PlatformSettingsVersion it follows, read-only.
 */
using Lorvalor.Platform.Configuration.Settings.Migration;

namespace Lorvalor.Platform.Configuration.Settings.Interfaces
{
    public interface IVersionedSettings
    {
        PlatformSettingsVersion Version { get; }
    }
}
