/*
 * Holds the V2 administrative-tools section of the platform settings, shaped for XmlSerializer: an
 * on/off flag, a set of PINs and a profiler string. The parameterless constructors give defaults
 * for new files and for elements missing on read. The constructors taking PlatformSettingsV1 carry
 * the old values across when a file is upgraded.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Lorvalor.Platform.Configuration.Settings.Migration;
using Lorvalor.Platform.Configuration.Settings.Platform.V1;

namespace Lorvalor.Platform.Configuration.Settings.Platform.V2
{
    public class AdministrativeToolsSettings
    {
        /// <summary>
        /// The initializer must match DefaultValue. XmlSerializer leaves out a member equal to its
        /// DefaultValue, so on read the initializer is what restores it.
        /// </summary>
        [XmlElement]
        [DefaultValue(true)]
        public bool Enabled { get; set; } = true;

        [XmlElement]
        public PinSettings Pin { get; set; } = new PinSettings();

        [XmlElement]
        [Browsable(true)]
        public string Profiler { get; set; }
        
        public AdministrativeToolsSettings()
        {
        }

        public AdministrativeToolsSettings(PlatformSettingsV1 v1)
        {
            Pin = new PinSettings(v1);

            // V1 stored the inverse flag, so true there becomes false here.
            Enabled = !v1.DisableAdministrativeTools;

            Profiler = v1.Profiler;
        }

        public class PinSettings
        {
            [XmlAttribute(AttributeName = "admin")]
            [DefaultValue("60020")]
            public string Admin { get; set; } = "60020";

            [XmlAttribute(AttributeName = "maintenance")]
            [DefaultValue("60021")]
            public string Maintenance { get; set; } = "60021";

            [XmlAttribute(AttributeName = "customer")]
            [DefaultValue("60200")]
            public string Customer { get; set; } = "60200";

            public PinSettings()
            {
            }

            /// <summary>
            /// Each PIN is taken from V1 as is and replaces the default, even when the V1 value is
            /// null.
            /// </summary>
            public PinSettings(PlatformSettingsV1 v1)
            {
                Admin = v1.AdminPin;
                Customer = v1.UserPin;
                Maintenance = v1.ModPin;
            }
        }
    }
}
