/*
 * Reads the version attribute from the root element of a platform settings XML file so a loader
 * can pick the matching deserializer. A root without that attribute counts as V1. Otherwise the
 * attribute text is parsed as a PlatformSettingsVersion name or number.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Lorvalor.Platform.Common.Attributes;
using Lorvalor.Platform.Common.Types.Modern;

namespace Lorvalor.Platform.Configuration.Settings.Migration
{
    public static class PlatformSettingsMigrationHelper
    {
        private const string XML_ATTR_VERSION = "version";

        public static PlatformSettingsVersion GetDocumentVersion([NotNullAttribute] FilePath filename)
        {
            if (filename == null)
            {
                throw new ArgumentNullException(nameof(filename));
            }

            // The whole document is loaded only to read one root attribute. FileShare.Read lets
            // other readers keep the file open meanwhile.
            using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var versionAttribute = XElement.Load(fs).Attribute(XML_ATTR_VERSION);

                if (versionAttribute == null)
                {
                    return PlatformSettingsVersion.V1;
                }
                else
                {
                    // If the parse fails, the out value is default(PlatformSettingsVersion), the
                    // enum's zero value, and that value is returned.
                    Enum.TryParse(versionAttribute.Value, out PlatformSettingsVersion version);
                
                    return version;
                }
            }
        }
    }
}
