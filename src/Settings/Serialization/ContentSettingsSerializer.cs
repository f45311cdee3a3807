/*
 * Reads ContentSettings from a JSON file with Json.NET, using the well-known content settings path
 * when no source is given. Writing is not offered.
 */
using System;
using System.IO;
using Lorvalor.Platform.Common.Interfaces;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Enums.Paths;
using Newtonsoft.Json;

namespace Lorvalor.Platform.Configuration.Settings.Serialization
{
    internal class ContentSettingsSerializer
    {
        private readonly INiceLogger _logger;

        public ContentSettingsSerializer(INiceLogger logger)
        {
            _logger = logger;
        }

        public ContentSettings Load(FilePath source = null)
        {
            if (source == null)
            {
                source = Confman.PathDirectory.GetFilePath(KnownFile.ContentSettings);
            }

            ContentSettings result = null;

            // A missing file, an unreadable stream or malformed JSON is logged as a warning rather
            // than thrown, and Load then returns null.
            try
            {
                // The reader is closed on success and when deserialization throws.
                using var sr = new StreamReader(source);

                result = JsonConvert.DeserializeObject<ContentSettings>(sr.ReadToEnd());
            }
            catch (Exception e)
            {
                _logger?.Warning(this, e);
            }

            return result;
        }

        /// <summary>
        /// Always throws NotSupportedException, so this class can only read content settings.
        /// </summary>
        public bool Save(ContentSettings settings, FilePath destination = null)
        {
            throw new NotSupportedException("There is no reason to write complete settings into a file.");
        }
    }
}
