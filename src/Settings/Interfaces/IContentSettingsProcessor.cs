/*
 * Same shape as the platform processor, taking current and new content settings instead.
 */
using Lorvalor.Platform.Configuration.Settings;

namespace Lorvalor.Platform.Configuration.Settings.Interfaces
{
    public interface IContentSettingsProcessor
    {
        bool Process(ContentSettings currentSettings, ContentSettings newSettings);
    }
}
