/*
 * Runs the settings library as a console check: it loads the platform settings, then the content
 * settings file given as the only argument, and prints the device, media, media modules, screens
 * and task modules it got. Both loads go through the shared SettingsManager.Instance and hand it
 * one ConsoleLogger, which collects the library's errors and warnings so they can be printed after
 * a failed or a successful load. Exit code 0 means the content loaded, 1 that it did not, and 2 a
 * wrong argument count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvalor.Platform.Common.Interfaces;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration;
using Lorvalor.Platform.Configuration.Settings;

namespace Lorvalor.Platform.Configuration.Example
{
    /// <summary>
    /// Does what the player does at start-up: loads the platform settings of the selected profile,
    /// then the content settings file named on the command line, and prints a summary.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Exactly one argument is accepted; none or several print the usage line and exit with
            // 2 before any settings are touched.
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Lorvalor.Platform.Configuration.Example <content settings file>");
                return 2;
            }

            var logger = new ConsoleLogger();
            var manager = SettingsManager.Instance;

            Console.WriteLine($"Profile: {Confman.ProfileManager.SelectedProfile.DataFolder}");
            // Whatever the platform load returns is ignored, so a failed platform load still goes
            // on to the content file.
            manager.LoadPlatformSettings(null, logger);
            // ?? prints (none) when no software id was set.
            Console.WriteLine($"Software id: {GlobalSettings.Instance.SoftwareId ?? "(none)"}");

            // The explicit cast turns the argument string into a FilePath; a false result makes
            // the program print the collected problems and exit with 1.
            if (!manager.LoadContentSettings((FilePath)args[0], null, logger))
            {
                Console.Error.WriteLine($"Content settings could not be loaded from '{args[0]}'.");
                PrintProblems(logger);
                return 1;
            }

            var settings = manager.ContentSettings;
            Console.WriteLine($"Device: {GlobalSettings.Instance.DeviceName}");
            Console.WriteLine($"Media: {string.Join(", ", settings.MediaList.Select(m => m.Id))}");
            Console.WriteLine("Media modules:");
            foreach (var module in settings.Media)
            {
                // The null-conditional steps let a module without content, or content without a
                // used-media list, print (no content) and an empty list instead of throwing.
                Console.WriteLine($"  {module.Id} ({module.Type}): {module.Content?.Id ?? "(no content)"}, plays {string.Join(", ", module.Content?.UsedContent?.Select(m => m.Id) ?? Enumerable.Empty<string>())}");
            }

            Console.WriteLine("Screens:");
            // AppLayout pairs each screen key with its content; a null value prints (no content).
            foreach (var screen in settings.VisualController.AppLayout)
            {
                Console.WriteLine($"  {screen.Key.Id}: {screen.Value?.Id ?? "(no content)"}");
            }

            Console.WriteLine("Task modules:");
            foreach (var task in settings.Tasks)
            {
                Console.WriteLine($"  {task.Id} ({task.Type}): {task.TimeTable.Count} runs a week, missed runs: {task.OutdatedRun}");
            }

            // Problems are printed after a successful load too, since bad items can be reported
            // while the load still succeeds.
            PrintProblems(logger);
            return 0;
        }

        private static void PrintProblems(ConsoleLogger logger)
        {
            Console.WriteLine($"Problems: {logger.Problems.Count}");
            foreach (var problem in logger.Problems)
            {
                Console.WriteLine($"  {problem}");
            }
        }

        /// <summary>
        /// The logger the player hands to the library; this one keeps every problem to print it.
        /// </summary>
        private sealed class ConsoleLogger : INiceLogger
        {
            /// <summary>
            /// Filled in call order, each entry prefixed with error: or warning:; Info messages are
            /// dropped, so they never count as problems.
            /// </summary>
            public List<string> Problems { get; } = new List<string>();

            public void Error(object sender, string message) => Problems.Add("error: " + message);

            public void Error(object sender, Exception exception) => Problems.Add("error: " + exception.Message);

            /// <summary>
            /// The message comes first and the exception's message after it; the exception type and
            /// stack trace are not kept.
            /// </summary>
            public void Error(object sender, Exception exception, string message) => Problems.Add($"error: {message}: {exception.Message}");

            public void Warning(object sender, string message) => Problems.Add("warning: " + message);

            public void Warning(object sender, Exception exception) => Problems.Add("warning: " + exception.Message);

            public void Warning(object sender, Exception exception, string message) => Problems.Add($"warning: {message}: {exception.Message}");

            public void Info(object sender, string message)
            {
            }
        }
    }
}
