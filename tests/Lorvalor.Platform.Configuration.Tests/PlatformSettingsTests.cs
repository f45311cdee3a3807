/*
 * Covers SettingsManager's platform settings lifecycle against the test profile. It loads and
 * migrates the old V1 file, publishes the result to subscribers and GlobalSettings, and saves with
 * a backup. It also covers refusal by a processor, default values when no file exists, and direct
 * file reads. All tests share the SettingsManager singleton that TestEnvironment already
 * initialised, so each one loads explicitly before checking state.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Interfaces;
using Lorvalor.Platform.Configuration.Parser;
using Lorvalor.Platform.Configuration.Settings;
using Lorvalor.Platform.Configuration.Settings.Migration;
using Lorvalor.Platform.Configuration.Types.Settings;
using Xunit;

namespace Lorvalor.Platform.Configuration.Tests
{
    public class PlatformSettingsTests
    {
        /// <summary>
        /// Runs before every test, putting the V1 file back. Earlier tests save over it or delete
        /// it.
        /// </summary>
        public PlatformSettingsTests()
        {
            TestEnvironment.Ensure();
            TestEnvironment.ResetPlatformSettingsFile();
        }

        [Fact]
        public void LoadPlatformSettings_MigratesOldFileOfSelectedProfile()
        {
            PlatformSettings published = null;

            bool loaded;
            // Subscribe returns a handle, and disposing it ends the subscription. So only what
            // this one load publishes is captured.
            using (SettingsManager.Instance.PlatformSettingsChanged.Subscribe(s => published = s))
            {
                loaded = SettingsManager.Instance.LoadPlatformSettings();
            }

            Assert.True(loaded);
            var settings = SettingsManager.Instance.PlatformSettings;
            // Subscribers get the very object the manager now holds, not a copy.
            Assert.Same(settings, published);
            // The profile file on disk is V1. The loaded object is V2, so migration happened
            // during the load.
            Assert.Equal(PlatformSettingsVersion.V2, settings.Version);
            Assert.Equal("SW-123", settings.Connection.SoftwareId);
            Assert.Equal(new[] { "1111", "2222", "60200" }, new[] { settings.AdministrativeTools.Pin.Admin, settings.AdministrativeTools.Pin.Maintenance, settings.AdministrativeTools.Pin.Customer });
            var window = settings.Windows[0];
            Assert.Equal(new object[] { "display1", false, 800.0, 768.0 }, new object[] { window.TargetDisplayName, window.Fullscreen, window.Width, window.Height });
            var module = settings.Connection.ServerCommunicatorLowLevelModules[0];
            Assert.Equal(new Uri("amqps://mq.local.test:5671/"), module.ConnectionUri);
            // Module-specific settings stay a raw node, read here by path. The "{SWID}"
            // placeholder is kept as text, not expanded.
            Assert.Equal("https://dl.local.test/{SWID}", InnerSettingsParser.GetNodeValue((SettingsNode)module.InnerModuleSettings, "DownloadUri"));
            // The default communicator refers to the migrated module by its Id, so migration must
            // keep the two in step.
            Assert.Equal(module.Id, settings.Connection.DefaultServerCommunicator.SettingsDownloaderLowLevelModuleName);

            // GlobalSettings reads the loaded values live.
            Assert.Equal("SW-123", GlobalSettings.Instance.SoftwareId);
            // GlobalSettings has no copy of its own. It reads from the settings loaded above.
            Assert.Equal("1111", GlobalSettings.Instance.AdminPin);
            Assert.Equal(";", GlobalSettings.Instance.BarcodeNewLine);
            Assert.True(GlobalSettings.Instance.LogDebugMessages);
        }

        [Fact]
        public void SavePlatformSettings_WritesFileKeepsBackupAndLoadsBack()
        {
            // Loaded first, because the constructor only reset the file. The in-memory settings
            // may still come from an earlier test.
            Assert.True(SettingsManager.Instance.LoadPlatformSettings());
            SettingsManager.Instance.PlatformSettings.Connection.SoftwareId = "SW-456";
            SettingsManager.Instance.PlatformSettings.Barcode.NewLine = "\r\n";
            // The invariant culture is written as an empty element.
            SettingsManager.Instance.PlatformSettings.Localization.Language = CultureInfo.InvariantCulture;

            Assert.True(SettingsManager.Instance.SavePlatformSettings(new TestLogger()));

            // The ".new" file is a temporary file written during the save and gone once the save
            // succeeds.
            Assert.False(File.Exists(TestEnvironment.PlatformSettingsFile + ".new"));
            // The backup holds the file as it was before the save. That was the V1 file, which
            // carries no version attribute.
            Assert.Null(XElement.Load(TestEnvironment.PlatformSettingsFile + ".bak").Attribute("version"));
            Assert.Equal("V2", XElement.Load(TestEnvironment.PlatformSettingsFile).Attribute("version").Value);
            // Read back straight from disk, bypassing the singleton, to prove the written file
            // stands on its own.
            var saved = SettingsManager.ReadPlatformSettingsFromFile((FilePath)TestEnvironment.PlatformSettingsFile);
            Assert.Equal("SW-456", saved.Connection.SoftwareId);
            // NewLine and Language are wrapper types, cast here to compare their plain values.
            Assert.Equal("\r\n", (string)saved.Barcode.NewLine);
            Assert.Equal(800.0, saved.Windows[0].Width);
            Assert.Equal(CultureInfo.InvariantCulture, (CultureInfo)saved.Localization.Language);
        }

        [Fact]
        public void LoadPlatformSettings_KeepsCurrentWhenRefusedAndFallsBackToDefaultsWithoutFile()
        {
            Assert.True(SettingsManager.Instance.LoadPlatformSettings());
            var current = SettingsManager.Instance.PlatformSettings;
            var processor = new RefusingProcessor();

            // The processor sees the candidate before it is applied. Returning false makes the
            // load report failure and leave the current settings in place.
            Assert.False(SettingsManager.Instance.LoadPlatformSettings(processor));
            Assert.Same(current, processor.Current);
            Assert.Equal("SW-123", processor.Candidate.Connection.SoftwareId);
            Assert.Same(current, SettingsManager.Instance.PlatformSettings);

            // With no file in the profile, loading still succeeds and falls back to default
            // values.
            File.Delete(TestEnvironment.PlatformSettingsFile);
            Assert.True(SettingsManager.Instance.LoadPlatformSettings());
            Assert.Null(SettingsManager.Instance.PlatformSettings.Connection.SoftwareId);
            // The default admin pin shows GlobalSettings follows the reset to defaults.
            Assert.Equal("60020", GlobalSettings.Instance.AdminPin);
        }

        [Fact]
        public void ReadPlatformSettingsFromFile_ReadsEmptyElementsAndGivesNullForUnknownVersionOrMissingFile()
        {
            // A stand-alone file outside the profile, so SettingsManager's own state is not
            // touched.
            var path = Path.Combine(Path.GetTempPath(), "lorvalor-unknown-version.xml");
            File.WriteAllText(path, "<Settings version=\"V2\"><Barcode><NewLine /><Beep>off</Beep></Barcode></Settings>");
            var emptyNewLine = SettingsManager.ReadPlatformSettingsFromFile((FilePath)path);
            // An empty element reads as an empty string, not null, next to a normal value.
            Assert.Equal(new[] { "", "off" }, new[] { (string)emptyNewLine.Barcode.NewLine, emptyNewLine.Barcode.Beep });

            File.WriteAllText(path, "<Settings version=\"V9\"><Connection><SoftwareId>X</SoftwareId></Connection></Settings>");
            var logger = new TestLogger();

            // An unknown version gives null and logs exactly one error.
            Assert.Null(SettingsManager.ReadPlatformSettingsFromFile((FilePath)path, logger));
            Assert.Single(logger.Errors);
            // A missing file gives null, even with no logger passed.
            Assert.Null(SettingsManager.ReadPlatformSettingsFromFile((FilePath)(path + ".missing")));
        }

        [Fact]
        public void InitSettings_ThrowsWhenSettingsAlreadyExist()
        {
            // TestEnvironment already called both Init methods, so a second call must refuse.
            Assert.Throws<InvalidOperationException>(() => SettingsManager.Instance.InitPlatformSettings());
            Assert.Throws<InvalidOperationException>(() => SettingsManager.Instance.InitContentSettings());
        }

        /// <summary>
        /// Records what it was given and always refuses, so the test can check both arguments and
        /// the refusal path.
        /// </summary>
        private sealed class RefusingProcessor : IPlatformSettingsProcessor
        {
            public PlatformSettings Current { get; private set; }

            public PlatformSettings Candidate { get; private set; }

            public bool Process(PlatformSettings currentSettings, PlatformSettings newSettings)
            {
                Current = currentSettings;
                Candidate = newSettings;
                return false;
            }
        }
    }
}
