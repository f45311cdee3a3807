/*
 * Keeps the process-wide current PlatformSettings and ContentSettings in a lazily created
 * singleton and announces every replacement through Rx subjects. The load methods read from the
 * well-known paths and let an optional processor veto the new object by comparing it with the
 * current one. Only after that is the object assigned, which pushes it to subscribers. Save writes
 * the current platform settings back through PlatformSettingsSerializer, and the Init methods
 * supply defaults when nothing has been set yet.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reactive.Subjects;
using Lorvalor.Platform.Common.Interfaces;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Enums.Paths;
using Lorvalor.Platform.Configuration.Interfaces;
using Lorvalor.Platform.Configuration.Settings.Interfaces;
using Lorvalor.Platform.Configuration.Settings.Serialization;

namespace Lorvalor.Platform.Configuration.Settings
{
    public class SettingsManager
    {
        private static readonly object INSTANCE_LOCK = new object();
        private static SettingsManager _instance;

        /// <summary>
        /// A plain Subject does not replay, so a subscriber sees only assignments made after it
        /// subscribes, including repeated values.
        /// </summary>
        private readonly Subject<PlatformSettings> _platformSettingsChanged = new Subject<PlatformSettings>();
        private readonly Subject<ContentSettings> _contentSettingsChanged = new Subject<ContentSettings>();

        private PlatformSettings _platformSettings;
        private ContentSettings _contentSettings;

        public static SettingsManager Instance
        {
            get
            {
                // The lock makes the check and the creation atomic, so concurrent first calls
                // share one instance.
                lock (INSTANCE_LOCK)
                {
                    if (_instance == null)
                    {
                        _instance = new SettingsManager();
                    }
                }

                return _instance;
            }
        }

        public IObservable<PlatformSettings> PlatformSettingsChanged => _platformSettingsChanged;

        public IObservable<ContentSettings> ContentSettingsChanged => _contentSettingsChanged;

        public PlatformSettings PlatformSettings
        {
            get => _platformSettings;
            private set
            {
                _platformSettings = value;
                _platformSettingsChanged.OnNext(value);
            }
        }

        public ContentSettings ContentSettings
        {
            get => _contentSettings;
            private set
            {
                _contentSettings = value;
                _contentSettingsChanged.OnNext(value);
            }
        }

        private SettingsManager()
        {
        }

        public static bool StartFirstRunWizard()
        {
            // Blocks until the wizard exits and reports success only for exit code 1. If
            // Process.Start returns null, the result is false.
            using var process = Process.Start("Setup.exe");

            process?.WaitForExit();

            return process?.ExitCode == 1;
        }

        public static PlatformSettings ReadPlatformSettingsFromFile(FilePath csPath, INiceLogger logger = null)
        {
            // A missing file gives null without logging. Parse and upgrade failures also give
            // null, and the serializer logs those.
            if (!File.Exists(csPath))
            {
                return null;
            }

            var serializer = new PlatformSettingsSerializer(logger);

            return serializer.Load(csPath);
        }

        public bool LoadPlatformSettings(IPlatformSettingsProcessor platformSettingsProcessor = null, INiceLogger logger = null)
        {
            var settings = ReadPlatformSettingsFromFile(Confman.PathDirectory.GetFilePath(KnownFile.PlatformSettings), logger);

            // When the file is missing or unreadable, defaults are used, and the method still
            // returns true unless the processor refuses them.
            if (settings == null)
            {
                settings = new PlatformSettings();
            }

            if (platformSettingsProcessor != null)
            {
                // The processor receives the current settings, which are null until something has
                // been assigned, and the candidate. Returning false leaves everything unchanged.
                if (!platformSettingsProcessor.Process(PlatformSettings, settings))
                {
                    return false;
                }
            }

            PlatformSettings = settings;

            return true;
        }

        public bool SavePlatformSettings(INiceLogger logger)
        {
            var serializer = new PlatformSettingsSerializer(logger);

            return serializer.Save(PlatformSettings, Confman.PathDirectory.GetFilePath(KnownFile.PlatformSettings));
        }

        public bool LoadContentSettings(IContentSettingsProcessor contentSettingsProcessor = null, INiceLogger logger = null)
        {
            return LoadContentSettings(Confman.PathDirectory.GetFilePath(KnownFile.ContentSettings), contentSettingsProcessor, logger);
        }

        public bool LoadContentSettings(FilePath path, IContentSettingsProcessor contentSettingsProcessor = null, INiceLogger logger = null)
        {
            try
            {
                // A missing content file gives false and keeps the current settings rather than
                // falling back to defaults.
                if (!File.Exists(path))
                {
                    return false;
                }

                var configFileData = File.ReadAllText(path);
                
                var loader = new ContentSettingsLoader(logger);

                var settings = loader.Load(configFileData);

                // Source records the path the settings came from. Any exception here or in the
                // loader is caught below and gives false.
                settings.Source = path;

                if (contentSettingsProcessor != null)
                {
                    if (!contentSettingsProcessor.Process(ContentSettings, settings))
                    {
                        return false;
                    }
                }

                ContentSettings = settings;

                return true;
            }
            catch (Exception e)
            {
                logger?.Error(this, e);

                return false;
            }
        }

        public void InitPlatformSettings()
        {
            // Valid only while no platform settings are assigned, so calling it after a load
            // throws.
            if (PlatformSettings != null)
            {
                throw new InvalidOperationException("Platform settings already initialized");
            }

            PlatformSettings = new PlatformSettings();
        }

        public void InitContentSettings()
        {
            if (ContentSettings != null)
            {
                throw new InvalidOperationException("Complete settings already initialized");
            }

            ContentSettings = new ContentSettings();
        }
    }
}
