/*
 * Places one region of a template by x and y position, stacking order Z, width and height, with
 * its borders, background brush, transparency and content structure. Every member is get-only and
 * set once, in the constructor. Equality and the hash code combine every member except Name, so
 * two regions that differ only by name compare equal and hash alike.
 */
using System;

using Lorvalor.Platform.Configuration.Interfaces;

namespace Lorvalor.Platform.Configuration.Types.Templates
{
    public class TemplateRegionSettings<T> : IEquatable<TemplateRegionSettings<T>> where T : IContentSettings
    {
        public double XPercent { get; }
        
        public double YPercent { get; }

        public int Z { get; }

        public double WidthPercent { get; }
        
        public double HeightPercent { get; }

        public BorderSettings Borders { get; }

        public BrushSettings Background { get; }

        public double Transparency { get; }

        public IContentStructureSettings<T> Content { get; }

        public string Name { get; }

        public TemplateRegionSettings(string name, double xPercent, double yPercent, int z, double widthPercent, double heightPercent, BorderSettings borders, BrushSettings background, double transparency, IContentStructureSettings<T> content)
        {
            Name = name;

            XPercent = xPercent;
            YPercent = yPercent;
            Z = z;

            WidthPercent = widthPercent;
            HeightPercent = heightPercent;

            Borders = borders;
            Background = background;
            Transparency = transparency;
            Content = content;
        }

        #region EqualityHandling

        public bool Equals(TemplateRegionSettings<T> other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Background compares through BrushSettings, which requires the same brush kind, the
            // same transparency and equal kind-specific members. Content compares through the
            // equality its runtime type defines.
            return XPercent.Equals(other.XPercent) && YPercent.Equals(other.YPercent) && Z == other.Z && WidthPercent.Equals(other.WidthPercent) && HeightPercent.Equals(other.HeightPercent) && Equals(Borders, other.Borders) && Equals(Background, other.Background) && Transparency.Equals(other.Transparency) && Equals(Content, other.Content);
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

            // Requiring the exact runtime type means a derived region never equals a base one
            // through this overload.
            if (obj.GetType() != GetType()) {
                return false;
            }

            return Equals((TemplateRegionSettings<T>)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = XPercent.GetHashCode();

                hashCode = (hashCode * 397) ^ YPercent.GetHashCode();
                // Z is an int and enters the hash unchanged, while the double members go through
                // GetHashCode. Background contributes the brush's own hash, which for the brush
                // kinds here is the hash of its transparency alone.
                hashCode = (hashCode * 397) ^ Z;

                hashCode = (hashCode * 397) ^ WidthPercent.GetHashCode();
                hashCode = (hashCode * 397) ^ HeightPercent.GetHashCode();

                hashCode = (hashCode * 397) ^ (Borders != null ? Borders.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Background != null ? Background.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ Transparency.GetHashCode();
                hashCode = (hashCode * 397) ^ (Content != null ? Content.GetHashCode() : 0);

                return hashCode;
            }
        }

        #endregion
    }
}
