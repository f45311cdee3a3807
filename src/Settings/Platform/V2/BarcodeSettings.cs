/*
 * Holds the V2 barcode reader section of the platform settings for XmlSerializer. It has defaults
 * for new files and a constructor that copies every barcode value out of a PlatformSettingsV1
 * during upgrade.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Settings.Migration;
using Lorvalor.Platform.Configuration.Settings.Platform.V1;
using Lorvalor.Platform.Configuration.Settings.Serialization;

namespace Lorvalor.Platform.Configuration.Settings.Platform.V2
{
    public class BarcodeSettings
    {
        [XmlElement]
        [Browsable(true)]
        public string VendorId { get; set; }

        [XmlElement]
        [DefaultValue("auto")]
        [Browsable(true)]
        public string PortName { get; set; } = "auto";

        [XmlElement]
        [DefaultValue(57600)]
        [Browsable(true)]
        public int BaudRate { get; set; } = 57600;

        [XmlElement]
        [DefaultValue(true)]
        [Browsable(true)]
        public bool HangDetection { get; set; } = true;

        /// <summary>
        /// Stored as XmlString so the line terminator is written as escaped text. For example, the
        /// default carriage return plus line feed appears as backslash-r backslash-n in the file.
        /// </summary>
        [XmlElement]
        [DefaultValue("\r\n")]
        public XmlString NewLine { get; set; } = "\r\n";

        /// <summary>
        /// There is no DefaultValue attribute here, so XmlSerializer writes this element even when
        /// it holds "on".
        /// </summary>
        [XmlElement]
        [Browsable(true)]
        public string Beep { get; set; } = "on";
    
        public BarcodeSettings()
        {
        }

        public BarcodeSettings(PlatformSettingsV1 v1)
        {
            BaudRate = v1.BarcodeBaudRate;

            HangDetection = v1.BarcodeHangDetection;

            NewLine = v1.BarcodeNewLine;

            PortName = v1.BarcodePortName;

            VendorId = v1.BarcodeHwId;

            Beep = v1.BarcodeBeep;
        }
    }
}
