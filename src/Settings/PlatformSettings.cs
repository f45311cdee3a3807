/*
 * The current platform settings shape. It takes all its members from PlatformSettingsV2 and is
 * serialized to XML under a root element named Settings.
 */
using Lorvalor.Platform.Common.Types;
using Lorvalor.Platform.Configuration.Settings.Platform.V1;
using Lorvalor.Platform.Configuration.Settings.Platform.V2;

namespace Lorvalor.Platform.Configuration.Settings
{
    [System.Xml.Serialization.XmlRoot("Settings")]
    public class PlatformSettings : PlatformSettingsV2
    {
        public PlatformSettings()
        {
        }

        /// <summary>
        /// Builds current settings from a V1 object through the V2 base constructor.
        /// </summary>
        internal PlatformSettings(PlatformSettingsV1 v1) : base(v1)
        {
        }
    }
}
