/*
 * Extends the schedule settings with a list of dynamic content entries and a list of exclusive
 * tags, both built with EList.FromList. UsedContent gathers the content items of every entry.
 */
using System.Collections.Generic;
using System.Linq;
using Lorvalor.Platform.Common.Attributes;
using Lorvalor.Platform.Configuration.Interfaces;

using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Types.Content;

namespace Lorvalor.Platform.Configuration.Types.Schedule
{
    public class DynamicPlaylistSettings<T> : ScheduleSettings<T> where T : IContentSettings
    {
        public EList<DynamicContentSettings<T>> PlaylistContent { get; private set; }

        public EList<string> ExclusiveTags { get; private set; }

        [InnerSystemProperty]
        public override EList<T> UsedContent
        {
            get
            {
                // Flattens each entry's UsedContent in list order without removing duplicates. For
                // example, entries yielding [x] and [x, y] give [x, x, y]. Every entry needs a
                // non-null Content, because nothing here filters out nulls.
                return new EList<T>(PlaylistContent.Select(ds => ds.Content.UsedContent).SelectMany(l => l));
            }
        }

        public DynamicPlaylistSettings(string id, string name, FadingSettings fading, List<DynamicContentSettings<T>> playlistContent, List<string> exclusiveTags, StaticContentSettings<T> staticContent, string scope, int cut, PlayLength length = null, double transparency = 0.0, double volume = 1.0) : base(id, name, fading, staticContent, scope, cut, length, transparency, volume)
        {
            PlaylistContent = EList<DynamicContentSettings<T>>.FromList(playlistContent);
            ExclusiveTags = EList<string>.FromList(exclusiveTags);
        }

        /// <summary>
        /// This constructor differs from the first one in two ways. It passes tags and media plans
        /// to the base. It also takes length, transparency and volume as required arguments ahead
        /// of scope and cut.
        /// </summary>
        public DynamicPlaylistSettings(string id, string name, FadingSettings fading, List<DynamicContentSettings<T>> playlistContent, List<string> exclusiveTags, List<string> tags, List<MediaPlan> mediaPlan, StaticContentSettings<T> staticContent, PlayLength length, double transparency, double volume, string scope, int cut) : base(id, name, fading, tags, mediaPlan, staticContent, length, transparency, volume, scope, cut)
        {
            PlaylistContent = EList<DynamicContentSettings<T>>.FromList(playlistContent);
            ExclusiveTags = EList<string>.FromList(exclusiveTags);
        }
    }
}
