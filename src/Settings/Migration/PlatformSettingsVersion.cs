/*
 * Versions start at 1, so a default zero value matches no member.
 */
namespace Lorvalor.Platform.Configuration.Settings.Migration
{
    public enum PlatformSettingsVersion
    {
        V1 = 1,
        V2 = 2
    }
}
