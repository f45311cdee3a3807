/*
 * Checks SettingsManager.LoadContentSettings on the shared singleton. One test loads
 * ContentSettings.json and expects the new settings to be stored and published, the device name to
 * be set, and the parse problems to reach the logger as warnings. Another expects the current
 * settings to stay when a processor refuses the candidate and when the file is missing.
 */
using System;
using System.Linq;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Settings;
using Lorvalor.Platform.Configuration.Settings.Interfaces;
using Xunit;

namespace Lorvalor.Platform.Configuration.Tests
{
    public class ContentSettingsLoadTests
    {
        private static readonly FilePath CONTENT_FILE = (FilePath)TestEnvironment.DataFile("ContentSettings.json");

        public ContentSettingsLoadTests()
        {
            TestEnvironment.Ensure();
        }

        [Fact]
        public void LoadContentSettings_DecodesFilePublishesSettingsAndReportsBadItems()
        {
            var logger = new TestLogger();
            ContentSettings published = null;

            bool loaded;
            // The subscription is disposed right after the load, so published holds only what this
            // load sent.
            using (SettingsManager.Instance.ContentSettingsChanged.Subscribe(s => published = s))
            {
                loaded = SettingsManager.Instance.LoadContentSettings(CONTENT_FILE, null, logger);
            }

            Assert.True(loaded);
            var settings = SettingsManager.Instance.ContentSettings;
            // Assert.Same shows that subscribers receive the very object now stored.
            Assert.Same(settings, published);
            Assert.Equal((string)CONTENT_FILE, settings.Source);
            Assert.Equal(new[] { "m1", "m2", "s1" }, settings.MediaList.Select(m => m.Id));
            Assert.Equal("Intro & Outro", settings.MediaList[0].Name);
            Assert.Equal("kiosk-7", GlobalSettings.Instance.DeviceName);
            // Problems that the parser reports as errors arrive at the logger as warnings.
            Assert.Contains(logger.Warnings, w => w.Contains("Medium m3"));
            Assert.Contains(logger.Warnings, w => w.Contains("reboot"));
        }

        [Fact]
        public void LoadContentSettings_KeepsCurrentSettingsWhenRefusedOrMissing()
        {
            var current = SettingsManager.Instance.ContentSettings;
            var processor = new RefusingProcessor();

            // Process returning false rejects the parsed settings; before that it was handed the
            // current settings and a fully parsed candidate.
            Assert.False(SettingsManager.Instance.LoadContentSettings(CONTENT_FILE, processor));
            Assert.Same(current, processor.Current);
            Assert.Equal(new[] { "m1", "m2", "s1" }, processor.Candidate.MediaList.Select(m => m.Id));
            Assert.Same(current, SettingsManager.Instance.ContentSettings);

            // A missing file gives false, here without a processor or logger, and the current
            // settings stay.
            Assert.False(SettingsManager.Instance.LoadContentSettings((FilePath)TestEnvironment.DataFile("missing.json")));
            Assert.Same(current, SettingsManager.Instance.ContentSettings);
        }

        private sealed class RefusingProcessor : IContentSettingsProcessor
        {
            public ContentSettings Current { get; private set; }

            public ContentSettings Candidate { get; private set; }

            public bool Process(ContentSettings currentSettings, ContentSettings newSettings)
            {
                Current = currentSettings;
                Candidate = newSettings;
                return false;
            }
        }
    }
}
