/*
 * Bundles a content structure with its play length, its trigger, and its fade-in and fade-out
 * settings. Value equality compares all five members, and GetHashCode combines the same five.
 * FadingSettings and TriggerSettings are compared through object.Equals, so they match by whatever
 * equality their own types define. FadingSettings defines none, so it matches only by reference.
 */
using System;

using Lorvalor.Platform.Configuration.Interfaces;
using Lorvalor.Platform.Configuration.Types.Schedule;
using Lorvalor.Platform.Configuration.Types.Settings;

namespace Lorvalor.Platform.Configuration.Types.Content
{
    public class StaticContentSettings<T> : IEquatable<StaticContentSettings<T>> where T : IContentSettings
    {
        public IContentStructureSettings<T> Content { get; private set; }

        public PlayLength ContentPlayLength { get; private set; }

        public TriggerSettings ContentTrigger { get; private set; }

        public FadingSettings FadingIn { get; private set; }

        public FadingSettings FadingOut { get; private set; }

        /// <summary>
        /// One fading object serves both directions, so FadingIn and FadingOut hold the same
        /// reference.
        /// </summary>
        public StaticContentSettings(IContentStructureSettings<T> content, PlayLength contentPlayLength, TriggerSettings contentTrigger, FadingSettings fading)
        {
            Content = content;
            ContentPlayLength = contentPlayLength;
            ContentTrigger = contentTrigger;

            FadingIn = fading;
            FadingOut = fading;
        }

        public StaticContentSettings(IContentStructureSettings<T> content, PlayLength contentPlayLength, TriggerSettings contentTrigger, FadingSettings fadingIn, FadingSettings fadingOut)
        {
            Content = content;
            ContentPlayLength = contentPlayLength;
            ContentTrigger = contentTrigger;

            FadingIn = fadingIn;
            FadingOut = fadingOut;
        }

        #region EqualityHandling

        /// <summary>
        /// This overload does not check the runtime type, so a derived instance can compare equal
        /// here. Only Equals(object) rejects a different type.
        /// </summary>
        public bool Equals(StaticContentSettings<T> other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(Content, other.Content) && Equals(ContentPlayLength, other.ContentPlayLength) && Equals(ContentTrigger, other.ContentTrigger) && Equals(FadingIn, other.FadingIn) && Equals(FadingOut, other.FadingOut);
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

            // Requiring the exact runtime type keeps equality symmetric between this class and any
            // subclass.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((StaticContentSettings<T>)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null member adds 0. Multiplying by 397 before each XOR makes the result depend
                // on the order of the members.
                var hashCode = (Content != null ? Content.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ContentPlayLength != null ? ContentPlayLength.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ContentTrigger != null ? ContentTrigger.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FadingIn != null ? FadingIn.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FadingOut != null ? FadingOut.GetHashCode() : 0);
                return hashCode;
            }
        }

        #endregion
    }
}
