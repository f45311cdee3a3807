/*
 * Checks how ExternalApplicationDirectory finds an external program's executable and reports where
 * it looked. Each test first writes version subkeys with a "Path" value under one HKLM registry
 * key and, in one case, creates an empty file. It then reads the path and the initialization
 * message for a KnownApplication value.
 */
using System.IO;
using Lorvalor.Platform.Configuration.Enums.Paths;
using Lorvalor.Platform.Configuration.Utils.Paths;
using Microsoft.Win32;
using Xunit;

namespace Lorvalor.Platform.Configuration.Tests
{
    public class ExternalApplicationTests
    {
        private const string LIBREOFFICE_KEY = @"SOFTWARE\LibreOffice\LibreOffice";

        private static readonly string SOFFICE = Path.Combine(TestEnvironment.ProfileFolder, "soffice.exe");

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. Each test
        /// starts with no registered versions under the key.
        /// </summary>
        public ExternalApplicationTests()
        {
            TestEnvironment.Ensure();
            // Passing false means no exception is thrown when the key does not exist yet, as on a
            // first run.
            Registry.LocalMachine.DeleteSubKeyTree(LIBREOFFICE_KEY, false);
        }

        /// <summary>
        /// Adds one installed version under its own subkey. For example, "7.6" gives
        /// LIBREOFFICE_KEY\7.6 holding Path = the given file.
        /// </summary>
        private static void RegisterLibreOffice(string version, string path)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(LIBREOFFICE_KEY + @"\" + version))
            {
                key.SetValue("Path", path);
            }
        }

        [Fact]
        public void ExternalApplicationDirectory_FindsLibreOfficeThroughRegistry()
        {
            // Only this file exists on disk. The 4.2 entry points at old.exe, which is never
            // created, so only the 7.6 entry leads to a real file.
            File.WriteAllText(SOFFICE, string.Empty);
            RegisterLibreOffice("4.2", Path.Combine(TestEnvironment.ProfileFolder, "old.exe"));
            RegisterLibreOffice("7.6", SOFFICE);

            var directory = Confman.ExternalApplicationDirectory;

            Assert.Equal(SOFFICE, directory.GetFilePath(KnownApplication.LibreOffice));
            Assert.Contains("nalezen v registrech", directory.GetInitializationMessage(KnownApplication.LibreOffice));
        }

        [Fact]
        public void ExternalApplicationDirectory_ReportsWhereItLookedWhenNothingIsFound()
        {
            var missing = Path.Combine(TestEnvironment.ProfileFolder, "missing.exe");
            RegisterLibreOffice("7.6", missing);

            // Built directly, not taken from Confman, so its lookup runs against the registry
            // state set up just above.
            var directory = new ExternalApplicationDirectory();

            Assert.Null(directory.GetFilePath(KnownApplication.LibreOffice));
            var message = directory.GetInitializationMessage(KnownApplication.LibreOffice);
            Assert.StartsWith("LibreOffice nenalezen", message);
            // The message names each place checked. These are the registered path that was missing
            // and the fixed install locations.
            Assert.Contains(missing, message);
            Assert.Contains(@"C:\Program Files (x86)\LibreOffice\program\soffice.exe", message);
            Assert.Contains(@"C:\Program Files\Microsoft Office\Office14\PPTVIEW.EXE", directory.GetInitializationMessage(KnownApplication.PowerPointViewer));
        }
    }
}
