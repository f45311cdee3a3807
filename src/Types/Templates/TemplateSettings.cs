/*
 * Describes a template as a set of regions with its own background brush, transparency, tags,
 * media plans, play length, volume and static content, and serves as a content structure.
 * UsedContent walks the regions to collect the content items they reference. The Equals overloads
 * that take a wider type require the exact runtime type before delegating to the typed comparison.
 * GetHashCode folds in the same ten members that comparison checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvalor.Platform.Common.Attributes;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Interfaces;
using Lorvalor.Platform.Configuration.Types.Content;

namespace Lorvalor.Platform.Configuration.Types.Templates
{
    public class TemplateSettings<T> : IContentStructureSettings<T>, IEquatable<TemplateSettings<T>> where T : IContentSettings
    {
        public string Id { get; private set; }

        public string Name { get; private set; }

        public BrushSettings Background { get; private set; }

        public double Transparency { get; private set; }

        public EList<TemplateRegionSettings<T>> Regions { get; private set; }

        public EList<string> Tags { get; private set; }

        public EList<MediaPlan> MediaPlan { get; private set; }

        /// <summary>
        /// Length can be set from outside. Changing it after the template is stored in a hashed
        /// collection changes its hash code.
        /// </summary>
        public PlayLength Length { get; set; }

        public double Volume { get; private set; }

        public StaticContentSettings<T> StaticContent { get; private set; }

        [InnerSystemProperty]
        public EList<T> UsedContent
        {
            get
            {
                // Regions with null Content are skipped. The rest contribute their items in region
                // order with duplicates kept. For example, regions holding [a], no content and [a,
                // b] give [a, a, b].
                return new EList<T>(Regions.Where(tr => tr.Content != null).Select(tr => tr.Content.UsedContent).SelectMany(l => l));
            }
        }

        /// <summary>
        /// Unlike the single-item settings, Length is stored exactly as given, with no default
        /// taken from the content.
        /// </summary>
        public TemplateSettings(string id, string name, List<TemplateRegionSettings<T>> regions, BrushSettings background, double transparency, List<string> tags, List<MediaPlan> mediaPlan, StaticContentSettings<T> staticContent, PlayLength length, double volume = 1.0)
        {
            Id = id;
            Name = name;
            Background = background;
            Transparency = transparency;
            Regions = EList<TemplateRegionSettings<T>>.FromList(regions);
            Tags = EList<string>.FromList(tags);
            MediaPlan = EList<MediaPlan>.FromList(mediaPlan);
            Length = length;
            Volume = volume;
            StaticContent = staticContent;
        }

        #region EqualityHandling

        /// <summary>
        /// Implements the content-structure equality. A different implementing type, such as the
        /// single-item settings, compares unequal.
        /// </summary>
        public bool Equals(IContentStructureSettings<T> other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other.GetType() != GetType())
            {
                return false;
            }

            return Equals((TemplateSettings<T>)other);
        }

        public bool Equals(TemplateSettings<T> other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Regions, Tags and MediaPlan compare as lists through object.Equals, so their outcome
            // follows the list type's own Equals.
            return string.Equals(Id, other.Id) && string.Equals(Name, other.Name) && Equals(Background, other.Background) && Transparency.Equals(other.Transparency) && Equals(Regions, other.Regions) && Equals(Tags, other.Tags) && Equals(MediaPlan, other.MediaPlan) && Equals(Length, other.Length) && Volume.Equals(other.Volume) && Equals(StaticContent, other.StaticContent);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TemplateSettings<T>)obj);
        }

        public override int GetHashCode()
        {
            // A null member adds 0. The multiplication by 397 before each XOR lets overflow wrap
            // under unchecked.
            unchecked
            {
                var hashCode = (Id != null ? Id.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Background != null ? Background.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Transparency.GetHashCode();
                hashCode = (hashCode * 397) ^ (Regions != null ? Regions.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Tags != null ? Tags.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (MediaPlan != null ? MediaPlan.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Length != null ? Length.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Volume.GetHashCode();
                hashCode = (hashCode * 397) ^ (StaticContent != null ? StaticContent.GetHashCode() : 0);
                return hashCode;
            }
        }

        #endregion
    }
}
