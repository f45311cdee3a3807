/*
 * Holds the V2 embedded browser section of the platform settings for XmlSerializer. New instances
 * start from the property initializers, and each initializer matches its DefaultValue, so values
 * equal to the default are left out of the file and restored on read. The constructor taking
 * PlatformSettingsV1 overwrites every property, mostly from the Cef-prefixed fields. After an
 * upgrade, no initializer decides a value.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Lorvalor.Platform.Configuration.Settings.Migration;
using Lorvalor.Platform.Configuration.Settings.Platform.V1;
using Lorvalor.Platform.Configuration.Settings.Serialization;

namespace Lorvalor.Platform.Configuration.Settings.Platform.V2
{
    public class BrowserSettings
    {
        /// <summary>
        /// A property defaulting to true needs an initializer as well as DefaultValue(true).
        /// Without it, bool starts false, and a true value that was omitted from the file would
        /// read back as false.
        /// </summary>
        [XmlElement]
        [DefaultValue(true)]
        [Browsable(true)]
        public bool EnableFlash { get; set; } = true;

        [XmlElement]
        [DefaultValue(true)]
        [Browsable(true)]
        public bool AllowCache { get; set; } = true;

        [XmlElement]
        [DefaultValue(false)]
        [Browsable(true)]
        public bool DisablePinch { get; set; }

        [XmlElement]
        [DefaultValue(false)]
        [Browsable(true)]
        public bool MuteAudio { get; set; }

        [XmlElement]
        [DefaultValue(false)]
        [Browsable(true)]
        public bool AllowInsecureApi { get; set; }

        [XmlElement]
        [DefaultValue(0)]
        [Browsable(true)]
        public int DebugPort { get; set; }

        [XmlElement]
        [DefaultValue("cp852")]
        [Browsable(true)]
        public string DocumentViewerZipEncoding { get; set; } = "cp852";

        [XmlElement]
        [DefaultValue(false)]
        [Browsable(true)]
        public bool EnableNativePdf { get; set; }

        [XmlElement]
        [DefaultValue(false)]
        [Browsable(true)]
        public bool DisableDownloads { get; set; }

        [XmlElement]
        [DefaultValue(true)]
        [Browsable(true)]
        public bool DisableGpuCompositing { get; set; } = true;

        [XmlElement]
        [DefaultValue(true)]
        [Browsable(true)]
        public bool DisableAcceleredVideoDecode { get; set; } = true;

        public BrowserSettings()
        {
        }

        /// <summary>
        /// Values map one to one. For example, V1 CefRemoteDebuggingPort goes to DebugPort and
        /// CefAllowCache goes to AllowCache.
        /// </summary>
        public BrowserSettings(PlatformSettingsV1 v1)
        {
            EnableFlash = v1.EnableFlash;

            AllowCache = v1.CefAllowCache;

            DisablePinch = v1.CefDisablePinch;

            MuteAudio = v1.CefMuteAudio;

            AllowInsecureApi = v1.AllowInsecureApi;

            DebugPort = v1.CefRemoteDebuggingPort;

            DocumentViewerZipEncoding = v1.DocumentViewerZipEncoding;

            EnableNativePdf = v1.CefEnableNativePdf;

            DisableDownloads = v1.CefDisableDownloads;

            DisableGpuCompositing = v1.CefDisableGpuCompositing;

            DisableAcceleredVideoDecode = v1.CefDisableAcceleredVideoDecode;
        }
    }
}
