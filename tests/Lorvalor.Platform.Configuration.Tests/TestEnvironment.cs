using System;
using System.Collections.Generic;
using System.IO;
using Lorvalor.Platform.Common.Interfaces;
using Lorvalor.Platform.Configuration.Settings;
using Lorvalor.Platform.Configuration.Utils.Profiles;

namespace Lorvalor.Platform.Configuration.Tests
{
    /// <summary>
    /// Sets the process up once, as the player's installer and start-up would, before anything
    /// reaches Confman or SettingsManager: a fresh profile folder holding an old (V1) platform
    /// settings file under its second name, chosen as the startup profile in the registry, and the
    /// platform and content settings initialised. Every test class calls <see cref="Ensure"/>.
    /// </summary>
    internal static class TestEnvironment
    {
        public static readonly string ProfilesFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Ki-Wi Digital");

        public static readonly string ProfileFolder = Path.Combine(ProfilesFolder, "LorvalorTests");

        public static readonly string ProfileDataFolder = ProfileFolder + @"\";

        public static readonly string PlatformSettingsFile = Path.Combine(ProfileFolder, "client_settings.xml");

        static TestEnvironment()
        {
            if (Directory.Exists(ProfileFolder))
            {
                Directory.Delete(ProfileFolder, true);
            }

            Directory.CreateDirectory(ProfileFolder);
            ResetPlatformSettingsFile();

            if (!ProfileManager.SetStartupProfile(new PlatformProfile(ProfileDataFolder)))
            {
                throw new InvalidOperationException("The startup profile could not be written to the registry.");
            }

            SettingsManager.Instance.InitPlatformSettings();
            SettingsManager.Instance.InitContentSettings();
        }

        public static void Ensure()
        {
        }

        /// <summary>
        /// Puts the old (V1) platform settings file back in the profile, with no backup beside it.
        /// </summary>
        public static void ResetPlatformSettingsFile()
        {
            File.Copy(DataFile("client_settings.xml"), PlatformSettingsFile, true);
            File.Delete(PlatformSettingsFile + ".bak");
        }

        public static string DataFile(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        public static string ReadDataFile(string name)
        {
            return File.ReadAllText(DataFile(name));
        }
    }

    /// <summary>
    /// The logger the player hands in; keeps what it is told.
    /// </summary>
    internal sealed class TestLogger : INiceLogger
    {
        public List<string> Errors { get; } = new List<string>();

        public List<string> Warnings { get; } = new List<string>();

        public void Error(object sender, string message) => Errors.Add(message);

        public void Error(object sender, Exception exception) => Errors.Add(exception.ToString());

        public void Error(object sender, Exception exception, string message) => Errors.Add(message + ": " + exception);

        public void Warning(object sender, string message) => Warnings.Add(message);

        public void Warning(object sender, Exception exception) => Warnings.Add(exception.Message);

        public void Warning(object sender, Exception exception, string message) => Warnings.Add(message + ": " + exception.Message);

        public void Info(object sender, string message)
        {
        }
    }
}
