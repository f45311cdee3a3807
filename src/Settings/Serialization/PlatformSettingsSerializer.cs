/*
 * Loads and saves the platform settings XML file. Load reads the root version attribute and
 * deserializes with the type registered for that version in LOAD_SCHEME. It then applies
 * UPGRADE_SCHEME steps until the object is the current PlatformSettings. Save serializes to a side
 * file, checks that it loads, swaps it in with a backup, and loads the result again, restoring the
 * backup if that last check fails. Both paths log exceptions and report failure with null or false
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Lorvalor.Platform.Common.Attributes;
using Lorvalor.Platform.Common.Interfaces;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Settings.Interfaces;
using Lorvalor.Platform.Configuration.Settings.Migration;
using Lorvalor.Platform.Configuration.Settings.Platform.V1;

namespace Lorvalor.Platform.Configuration.Settings.Serialization
{
    internal class PlatformSettingsSerializer
    {
        private const string NEW_EXTENSION = ".new";
        private const string BACKUP_EXTENSION = ".bak";

        /// <summary>
        /// Each entry turns a settings object of the key version into the next version. V1 becomes
        /// the current PlatformSettings through its upgrade constructor.
        /// </summary>
        private static readonly Dictionary<PlatformSettingsVersion, Func<object, IVersionedSettings>> UPGRADE_SCHEME =
            new Dictionary<PlatformSettingsVersion, Func<object, IVersionedSettings>>
            {
                {PlatformSettingsVersion.V1, v1 => new PlatformSettings((PlatformSettingsV1) v1)}
            };

        private static readonly Dictionary<PlatformSettingsVersion, Func<FilePath, IVersionedSettings>> LOAD_SCHEME =
            new Dictionary<PlatformSettingsVersion, Func<FilePath, IVersionedSettings>>
            {
                {PlatformSettingsVersion.V1, DeserializePlatformSettings<PlatformSettingsV1>},
                {PlatformSettingsVersion.V2, DeserializePlatformSettings<PlatformSettings>}
            };
        
        private readonly INiceLogger _logger;
        /// <summary>
        /// The lock belongs to one instance, so it orders only calls made through the same
        /// serializer object. Save calls Load while holding it, which works because C# locks are
        /// re-entrant on the same thread.
        /// </summary>
        private readonly object _fileOperationsLock = new object();

        public PlatformSettingsSerializer(INiceLogger logger)
        {
            _logger = logger;
        }

        public PlatformSettings Load([NotNull] FilePath source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            lock (_fileOperationsLock)
            {
                try
                {
                    var version = PlatformSettingsMigrationHelper.GetDocumentVersion(source);

                    var settings = Load(source, version);

                    // Each upgrade step must return a later version, or this loop never ends. With
                    // only V1 registered, a V1 file takes one pass.
                    while (!(settings is PlatformSettings))
                    {
                        settings = Convert(settings);
                    }

                    return (PlatformSettings) settings;
                }
                catch (Exception e)
                {
                    // An unknown version, a missing file and malformed XML all end here, so
                    // callers get null rather than an exception.
                    _logger?.Error(this, e);
                }
            }

            return null;
        }

        public bool Save(PlatformSettings settings, [NotNull] FilePath destination)
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }

            try
            {
                // The directory is created before the lock is taken. A failure here is logged and
                // returns false before anything is written.
                var destinationDirectory = Path.GetDirectoryName(destination);

                if (!Directory.Exists(destinationDirectory))
                {
                    Directory.CreateDirectory(destinationDirectory);
                }
            }
            catch (Exception e)
            {
                _logger?.Error(this, e, "Create directory");

                return false;
            }

            lock (_fileOperationsLock)
            {
                try
                {
                    _logger?.Info(this, $"Saving {nameof(PlatformSettings)} to '{destination}'.");

                    var serializer = new XmlSerializer(typeof(PlatformSettings));

                    using (var mstrm = new MemoryStream())
                    using (var sw = new StreamWriter(mstrm, Encoding.UTF8))
                    {
                        serializer.Serialize(sw, settings);

                        // The bytes go to a .new side file first, so the live file is untouched if
                        // the content cannot be read back.
                        File.WriteAllBytes(destination + NEW_EXTENSION, mstrm.ToArray());

                        // Calling the public Load runs the full version check and upgrade on the
                        // side file, the same path used when settings are read.
                        if (Load((FilePath) (destination + NEW_EXTENSION)) == null)
                        {
                            _logger?.Error(this, "Created temp file is invalid. Cannot parse content. Settings save procedure will not be finished.");
                            return false;
                        }

                        // The previous file is kept as .bak so it can be restored if the replaced
                        // file fails to load.
                        FileReplace(destination + NEW_EXTENSION, destination, destination + BACKUP_EXTENSION);

                        if (Load(destination) == null)
                        {
                            _logger?.Error(this, "Created file is invalid. Cannot parse content. Will try to revert the settings file.");
                            // The .bak copy is moved back over the bad file. Passing null means no
                            // backup of the bad file is made.
                            FileReplace(destination + BACKUP_EXTENSION, destination, null);
                            return false;
                        }

                        return true;
                    }
                }
                catch (Exception e)
                {
                    _logger?.Error(this, e);

                    return false;
                }
            }
        }

        /// <summary>
        /// File.Replace requires an existing destination, so a first save moves the new file into
        /// place instead and no backup is made.
        /// </summary>
        public void FileReplace(string sourceFileName, string destinationFileName, string destinationBackupFileName)
        {
            if (!File.Exists(destinationFileName))
            {
                File.Move(sourceFileName, destinationFileName);

                return;
            }

            File.Replace(sourceFileName, destinationFileName, destinationBackupFileName);
        }

        /// <summary>
        /// Generic over the target type so one method serves every LOAD_SCHEME entry. A new
        /// XmlSerializer is built on each call.
        /// </summary>
        private static IVersionedSettings DeserializePlatformSettings<T>(FilePath source) where T : IVersionedSettings
        {
            using (var fs = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var sr = new StreamReader(fs))
            {
                return (T) new XmlSerializer(typeof(T)).Deserialize(sr);
            }
        }

        private static IVersionedSettings Load(FilePath source, PlatformSettingsVersion documentVersion)
        {
            if (!LOAD_SCHEME.ContainsKey(documentVersion))
            {
                throw new ArgumentException($"Missing load method for settings version {documentVersion}.");
            }

            return LOAD_SCHEME[documentVersion](source);
        }

        /// <summary>
        /// Performs one upgrade step, chosen by the Version the object reports rather than by its
        /// runtime type.
        /// </summary>
        private static IVersionedSettings Convert(IVersionedSettings settings)
        {
            if (!LOAD_SCHEME.ContainsKey(settings.Version))
            {
                throw new ArgumentException($"Missing convert method for settings version {settings.Version}.");
            }

            return UPGRADE_SCHEME[settings.Version](settings);
        }
    }
}
