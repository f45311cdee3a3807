/*
 * Wraps a single content item T as a content structure, adding tags, media plans, a play length,
 * transparency, volume, a MIME type, a medium URI and static content. Id and UsedContent are read
 * from Item, so a null Item gives an empty Id and an empty UsedContent list. Equality covers every
 * stored member, with Item compared through EqualityComparer<T>.Default. GetHashCode folds in the
 * same members, so equal instances hash alike.
 */
using System;
using System.Collections.Generic;

using Lorvalor.Platform.Common.Attributes;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Interfaces;

namespace Lorvalor.Platform.Configuration.Types.Content
{
    public sealed class SimpleContentSettings<T> : IContentStructureSettings<T> where T : IContentSettings, IEquatable<T>
    {
        [InnerSystemProperty]
        public string Id
        {
            get
            {
                return Item == null ? string.Empty : Item.Id;
            }
        }

        [InnerSystemProperty]
        public string Name
        {
            get
            {
                return Item == null ? string.Empty : Item.Id;
            }
        }

        public EList<string> Tags { get; private set; }

        public EList<MediaPlan> MediaPlan { get; private set; }

        /// <summary>
        /// Length has a public setter, unlike the other members. Changing it after the instance is
        /// stored in a hashed collection changes both its hash code and its equality.
        /// </summary>
        public PlayLength Length { get; set; }

        public double Transparency { get; private set; }

        public double Volume { get; private set; }

        public string MimeType { get; private set; }

        public Uri MediumUri { get; private set; }

        public T Item { get; private set; }

        public StaticContentSettings<T> StaticContent { get; private set; }

        [InnerSystemProperty]
        public EList<T> UsedContent
        {
            get
            {
                // A new list is built on each read, so a caller can modify the result without
                // affecting this instance.
                var result = new EList<T>();

                if (Item != null)
                {
                    result.Add(Item);
                }

                return result;
            }
        }

        public SimpleContentSettings(T item, StaticContentSettings<T> staticContent, PlayLength length = null, double transparency = 0.0, double volume = 1.0, string mimeType = "", Uri mediumUri = null)
        {
            Item = item;
            Tags = new EList<string>();
            MediaPlan = new EList<MediaPlan>();
            // When no length is passed, the item's DefaultLength is used instead. If both the
            // length and the item are null, Length stays null.
            Length = length ?? (item != null ? item.DefaultLength : null);
            Transparency = transparency;
            Volume = volume;
            StaticContent = staticContent; 
            MimeType = mimeType;
            MediumUri = mediumUri;
        }

        public SimpleContentSettings(T item, System.Collections.Generic.List<string> tags, System.Collections.Generic.List<MediaPlan> mediaPlan, StaticContentSettings<T> staticContent, PlayLength length = null, double transparency = 0.0, double volume = 1.0, string mimeType = "", Uri mediumUri = null)
        {
            Item = item;
            // Unlike the first constructor, tags and media plans come from the caller's lists
            // instead of starting empty.
            Tags = EList<string>.FromList(tags);
            MediaPlan = EList<MediaPlan>.FromList(mediaPlan);
            Length = length ?? (item != null ? item.DefaultLength : null);
            Transparency = transparency;
            Volume = volume;
            StaticContent = staticContent; 
            MimeType = mimeType;
            MediumUri = mediumUri;
        }

        public override string ToString()
        {
            // Doubled braces in the format string are literal braces. The text carries the type
            // name with Length, Id, Name and MediumUri.
            return string.Format("{0}: {{{{{1}}}, {2}, \"{3}\", {4}}}",
                                 "SimpleContentSettings", this.Length, this.Id, this.Name, this.MediumUri);
        }

        #region EqualityHandling

        /// <summary>
        /// Only Equals(object) calls this, after its null check, so other is never null here. Tags,
        /// MediaPlan, Length and StaticContent compare through object.Equals, which calls their
        /// Equals(object) when both sides are non-null.
        /// </summary>
        private bool Equals(SimpleContentSettings<T> other)
        {
            return Equals(Tags, other.Tags) && Equals(MediaPlan, other.MediaPlan) && Equals(Length, other.Length) && Transparency.Equals(other.Transparency) && Volume.Equals(other.Volume) && string.Equals(MimeType, other.MimeType) && Equals(MediumUri, other.MediumUri) && EqualityComparer<T>.Default.Equals(Item, other.Item) && Equals(StaticContent, other.StaticContent);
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

            // The class is sealed, so this is-test amounts to the exact-type check that the other
            // settings classes make with GetType.
            return obj is SimpleContentSettings<T> && Equals((SimpleContentSettings<T>)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-by-397 and XOR steps wrap on overflow instead of
            // throwing. A null member contributes 0.
            unchecked
            {
                var hashCode = (Tags != null ? Tags.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (MediaPlan != null ? MediaPlan.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Length != null ? Length.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Transparency.GetHashCode();
                hashCode = (hashCode * 397) ^ Volume.GetHashCode();
                hashCode = (hashCode * 397) ^ (MimeType != null ? MimeType.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (MediumUri != null ? MediumUri.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ EqualityComparer<T>.Default.GetHashCode(Item);
                hashCode = (hashCode * 397) ^ (StaticContent != null ? StaticContent.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Routes through Equals(object), so a content structure of any other implementing type
        /// compares unequal.
        /// </summary>
        bool IEquatable<IContentStructureSettings<T>>.Equals(IContentStructureSettings<T> other)
        {
            return Equals((object)other);
        }

        #endregion
    }
}
