/*
 * Exposes flat, read-only values to the rest of the platform, each read on demand from the current
 * PlatformSettings or ContentSettings held by SettingsManager.Instance. Nothing is cached. Every
 * getter follows the chain at call time, so settings replaced in the manager are seen on the next
 * read. A null settings object or section throws NullReferenceException, except where ?. is used.
 * Instance creates one shared object lazily under a lock, and the only state an instance holds is
 * its cookie container.
 */
using System;
using System.Net;
using System.Reflection;
using Lorvalor.Platform.Common.Types;

namespace Lorvalor.Platform.Configuration.Settings
{
    public class GlobalSettings
    {
        /// <summary>
        /// Created on the first access of Instance and reused afterwards.
        /// </summary>
        private static GlobalSettings _instance;

        private static readonly object INSTANCE_LOCK = new object();

        /// <summary>
        /// Looked up in the manager on every access rather than stored.
        /// </summary>
        private static PlatformSettings PlatformSettings => SettingsManager.Instance.PlatformSettings;

        private static ContentSettings ContentSettings => SettingsManager.Instance.ContentSettings;

        public static GlobalSettings Instance
        {
            get
            {
                // The lock ensures the object is created once even when several threads read
                // Instance at the same time. Later reads still take the lock.
                lock (INSTANCE_LOCK)
                {
                    return _instance ?? (_instance = new GlobalSettings());
                }
            }
        }

        public bool HiddenContentMuting => PlatformSettings.Media.HiddenContentMuting;

        /// <summary>
        /// ?. guards only against a null PlatformSettings, which gives false. A null Logging
        /// section still throws.
        /// </summary>
        public bool LogDebugMessages => PlatformSettings?.Logging.Debug ?? false;

        public bool RestartOnScreenResolutionChange => PlatformSettings.System.RestartOnScreenResolutionChange;

        public bool RestartOnPowerModeChange => PlatformSettings.System.RestartOnPowerModeChange;

        public bool DisplayRestartPrompt => PlatformSettings.System.DisplayRestartPrompt;

        [Obsolete]
        public bool WindowedMode => PlatformSettings.Windows.Count > 0 && !PlatformSettings.Windows[0].Fullscreen;

        [Obsolete]
        public double ResolutionX => PlatformSettings.Windows.Count > 0 ? PlatformSettings.Windows[0].Width : 1920;

        [Obsolete]
        public double ResolutionY => PlatformSettings.Windows.Count > 0 ? PlatformSettings.Windows[0].Height : 1080;

        [Obsolete]
        public double PositionX => PlatformSettings.Windows.Count > 0 ? PlatformSettings.Windows[0].Left : 0;

        [Obsolete]
        public double PositionY => PlatformSettings.Windows.Count > 0 ? PlatformSettings.Windows[0].Top : 0;

        public bool RestartAfterUpdate => PlatformSettings.Update.RestartAfterUpdate;

        [Obsolete]
        public bool Borderless => PlatformSettings.Windows.Count > 0 && PlatformSettings.Windows[0].Borderless;

        [Obsolete]
        public bool AlwaysOnTop => PlatformSettings.Windows.Count > 0 && PlatformSettings.Windows[0].AlwaysOnTop;

        public bool S5Shutdown => PlatformSettings.System.S5Shutdown;

        /// <summary>
        /// Null when PlatformSettings is null. A null Connection section still throws.
        /// </summary>
        public string SoftwareId => PlatformSettings?.Connection.SoftwareId;

        public string BarcodePortName => PlatformSettings.Barcode.PortName;

        public string BarcodeHwId => PlatformSettings.Barcode.VendorId;

        public int BarcodeBaudRate => PlatformSettings.Barcode.BaudRate;

        public bool BarcodeHangDetection => PlatformSettings.Barcode.HangDetection;

        public string BarcodeNewLine => PlatformSettings.Barcode.NewLine;

        /// <summary>
        /// The device fields come from the Info of the content settings, not from the platform
        /// settings. A ContentSettings built without arguments leaves location, name and city null.
        /// </summary>
        public string DeviceLocation => ContentSettings.Info.Location;

        public string DeviceName => ContentSettings.Info.DeviceName;

        public string DeviceCity => ContentSettings.Info.DeviceCity;

        public int DeleteOldContentInMonths => PlatformSettings.System.OldContentDelete.Months;

        public int DeleteOldContentInPercent => PlatformSettings.System.OldContentDelete.Percent;

        /// <summary>
        /// The three PINs map admin to Admin, mod to Maintenance and user to Customer.
        /// </summary>
        public string AdminPin => PlatformSettings.AdministrativeTools.Pin.Admin;

        public string ModPin => PlatformSettings.AdministrativeTools.Pin.Maintenance;

        public string UserPin => PlatformSettings.AdministrativeTools.Pin.Customer;

        /// <summary>
        /// Created is non-nullable in SettingsInfo, so this has a value whenever Info exists.
        /// Updated may be null.
        /// </summary>
        public DateTime? ContentSettingsCreated => ContentSettings.Info.Created;

        public DateTime? ContentSettingsUpdated => ContentSettings.Info.Updated;

        public bool CefEnableFlash => PlatformSettings.Browser.EnableFlash;

        public bool CefAllowCache => PlatformSettings.Browser.AllowCache;

        public bool CefDisablePinch => PlatformSettings.Browser.DisablePinch;

        public bool NonBlockingMediaDownload => PlatformSettings.Media.NonBlockingMediaDownload;

        public bool ManageSystemVolume => PlatformSettings.Media.ManageSystemVolume;

        public bool CefMuteAudio => PlatformSettings.Browser.MuteAudio;

        public int CefRemoteDebuggingPort => PlatformSettings.Browser.DebugPort;

        public bool AllowInsecureApi => PlatformSettings.Browser.AllowInsecureApi;

        public string BarcodeBeep => PlatformSettings.Barcode.Beep;

        public string ScannerName => PlatformSettings.Scanner.Name;

        public ScannerDriverType ScannerDriver => PlatformSettings.Scanner.Driver;

        public string DocumentViewerZipEncoding => PlatformSettings.Browser.DocumentViewerZipEncoding;

        public bool CefEnableNativePdf => PlatformSettings.Browser.EnableNativePdf;

        public bool CefDisableDownloads => PlatformSettings.Browser.DisableDownloads;

        public bool CefDisableGpuCompositing => PlatformSettings.Browser.DisableGpuCompositing;

        public bool CefDisableAcceleredVideoDecode => PlatformSettings.Browser.DisableAcceleredVideoDecode;

        public bool DownloadProgressStatus => PlatformSettings.System.DownloadProgressStatus;

        public bool RestartOnUptime => PlatformSettings.System.RestartOnUptime;

        public bool PurgePrintQueue => PlatformSettings.System.PurgePrintQueue;

        /// <summary>
        /// Returns the version of the process's entry assembly, not of this library. It is null
        /// when there is no managed entry assembly.
        /// </summary>
        public Version GetPlatformVersion()
        {
            return Assembly.GetEntryAssembly()?.GetName().Version;
        }

        /// <summary>
        /// Because the constructor is public, extra instances can be made. They read the same
        /// manager settings but get their own cookie container.
        /// </summary>
        public GlobalSettings()
        {
        }

        /// <summary>
        /// Shared by every caller of Instance because it lives on the single cached object.
        /// Assigning a new container replaces it for all of them.
        /// </summary>
        public CookieContainer Cookies { get; set; } = new CookieContainer();
    }
}
