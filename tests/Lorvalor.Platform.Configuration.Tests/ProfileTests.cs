/*
 * Tests ProfileManager and PlatformProfile against the profile TestEnvironment registered as the
 * startup profile. The startup profile is read from and written to the registry. New profile
 * folders are created, and known folders and files are resolved inside a profile, both directly
 * and through Confman.PathDirectory. A test that changes the startup profile puts it back in a
 * finally block, so later tests still find the registered test profile.
 */
using System.IO;
using System.Linq;
using Lorvalor.Platform.Configuration.Enums.Paths;
using Lorvalor.Platform.Configuration.Utils.Profiles;
using Xunit;

namespace Lorvalor.Platform.Configuration.Tests
{
    public class ProfileTests
    {
        public ProfileTests()
        {
            TestEnvironment.Ensure();
            TestEnvironment.ResetPlatformSettingsFile();
        }

        private static string Normalized(string path)
        {
            return path.Replace('\\', '/');
        }

        [Fact]
        public void ProfileManager_SelectsStartupProfileFromRegistry()
        {
            var manager = Confman.ProfileManager;

            // The registry value keeps the trailing backslash that TestEnvironment wrote.
            Assert.Equal(TestEnvironment.ProfileDataFolder, ProfileManager.GetStartupProfilePath());
            Assert.Equal(TestEnvironment.ProfileDataFolder, manager.SelectedProfile.DataFolder);
            Assert.True(manager.SelectedProfile.IsCurrent);
            Assert.Contains(manager.Profiles, p => p.DataFolder == TestEnvironment.ProfileDataFolder);
            // Besides the profiles found on disk, the list ends with this fixed default data
            // folder.
            Assert.Equal(@"C:\lorvalor-platform\", manager.Profiles.Last().DataFolder);
            // Reading settings through the profile gives the migrated values of its V1 file.
            Assert.Equal("SW-123", manager.SelectedProfile.GetPlatformSettings().Connection.SoftwareId);
        }

        [Fact]
        public void CreateNewProfile_CreatesFreeFolderThatCanBecomeStartupProfile()
        {
            // The new profile gets its own folder under ProfilesFolder with a "Platform." prefix.
            // It is not the current profile.
            var profile = Confman.ProfileManager.CreateNewProfile();
            try
            {
                Assert.StartsWith(Path.Combine(TestEnvironment.ProfilesFolder, "Platform."), profile.DataFolder);
                Assert.True(Directory.Exists(profile.DataFolder));
                Assert.False(profile.IsCurrent);

                Assert.True(ProfileManager.SetStartupProfile(profile));
                Assert.Equal(profile.DataFolder, ProfileManager.GetStartupProfilePath());
            }
            finally
            {
                // Restores the registry to the test profile and removes the folder, even when an
                // assertion above fails.
                ProfileManager.SetStartupProfile(Confman.ProfileManager.SelectedProfile);
                Directory.Delete(profile.DataFolder, true);
            }
        }

        [Fact]
        public void PlatformProfile_ResolvesKnownFoldersAndFiles()
        {
            var profile = Confman.ProfileManager.SelectedProfile;
            // Builds the expected path by joining the profile folder with each given part in
            // order.
            string InProfile(params string[] parts) => Path.Combine(new[] { TestEnvironment.ProfileFolder }.Concat(parts).ToArray());

            Assert.Equal(InProfile("Content", "Subtitles"), Normalized(profile.GetFolderPath(KnownFolder.Subtitles)));
            Assert.Equal(InProfile("Content", "KioskDocuments", "Download", "Zip"), Normalized(profile.GetFolderPath(KnownFolder.KioskDocumentsZip)));
            Assert.Equal(InProfile("Log", "Dumps"), Normalized(profile.GetFolderPath(KnownFolder.DumpStorage)));
            // The "{PID}" placeholder is kept in the path unexpanded.
            Assert.Equal(InProfile("Log", "Crash_{PID}.txt"), Normalized(profile.GetFilePath(KnownFile.CrashLog)));
            // Asking for the Temp folder leaves it existing on disk.
            Assert.True(Directory.Exists(profile.GetFolderPath(KnownFolder.Temp)));

            // The second file name is used when only it exists, the first one otherwise.
            Assert.Equal(TestEnvironment.PlatformSettingsFile, Normalized(profile.GetFilePath(KnownFile.PlatformSettings)));
            Assert.Equal(InProfile("ContentSettings.json"), Normalized(profile.GetFilePath(KnownFile.ContentSettings)));

            Assert.Equal(InProfile("Log"), Normalized(Confman.PathDirectory.GetFolderPath(KnownFolder.Log)));
            // Extra arguments are appended as a file name under the known folder.
            Assert.Equal(InProfile("Content", "Downloads", "a.zip"), Normalized(Confman.PathDirectory.GetFolderPath(KnownFolder.KioskDownloads, "a.zip")));
            // PathDirectory resolves against the selected profile, so both routes give the same
            // file.
            Assert.Equal((string)profile.GetFilePath(KnownFile.PlatformSettings), Confman.PathDirectory.GetFilePath(KnownFile.PlatformSettings));
        }
    }
}
