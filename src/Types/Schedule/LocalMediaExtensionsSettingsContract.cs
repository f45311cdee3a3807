/*
 * Maps each of seven media kinds to its playback settings, with one read-write property per kind,
 * all backed by a single dictionary. Every key is seeded with null up front, so the properties
 * never miss a key. Assigning null clears a kind's settings but keeps its key.
 */
using System.Collections.Generic;
using System.Linq;
using Lorvalor.Platform.Configuration.Enums.LocalMedia;

namespace Lorvalor.Platform.Configuration.Types.Schedule
{
    public class LocalMediaExtensionsSettingsContract
    {
        private readonly Dictionary<MediaKind, PlaybackInformationSettingsContract> _types = new Dictionary<MediaKind, PlaybackInformationSettingsContract>
        {
            { MediaKind.Audio, null },
            { MediaKind.Flash, null },
            { MediaKind.PowerPoint, null },
            { MediaKind.Pdf, null },
            { MediaKind.Image, null },
            { MediaKind.Srt, null },
            { MediaKind.Video, null },
        };

        public PlaybackInformationSettingsContract Audio
        {
            get { return _types[MediaKind.Audio]; }
            set { _types[MediaKind.Audio] = value; }
        }

        public PlaybackInformationSettingsContract Flash
        {
            get { return _types[MediaKind.Flash]; }
            set { _types[MediaKind.Flash] = value; }
        }

        public PlaybackInformationSettingsContract PowerPoint
        {
            get { return _types[MediaKind.PowerPoint]; }
            set { _types[MediaKind.PowerPoint] = value; }
        }

        public PlaybackInformationSettingsContract Pdf
        {
            get { return _types[MediaKind.Pdf]; }
            set { _types[MediaKind.Pdf] = value; }
        }

        public PlaybackInformationSettingsContract Image
        {
            get { return _types[MediaKind.Image]; }
            set { _types[MediaKind.Image] = value; }
        }

        public PlaybackInformationSettingsContract Srt
        {
            get { return _types[MediaKind.Srt]; }
            set { _types[MediaKind.Srt] = value; }
        }

        public PlaybackInformationSettingsContract Video
        {
            get { return _types[MediaKind.Video]; }
            set { _types[MediaKind.Video] = value; }
        }

        /// <summary>
        /// Keeps only kinds whose settings are non-null with Play true. For example, with Audio
        /// playing, Image not playing and the rest null, the result holds just Audio. The returned
        /// dictionary is new, but its values are the same settings objects.
        /// </summary>
        public Dictionary<MediaKind, PlaybackInformationSettingsContract> GetPlayableMediaKinds()
        {
            return _types.Where(kvp => kvp.Value?.Play ?? false).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a kind outside the seven seeded keys. For a seeded kind
        /// with no settings, it returns null.
        /// </summary>
        public PlaybackInformationSettingsContract Get(MediaKind key)
        {
            return _types[key];
        }
    }
}
