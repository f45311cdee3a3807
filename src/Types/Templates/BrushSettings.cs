using System;

namespace Lorvalor.Platform.Configuration.Types.Templates
{
    /// <summary>
    /// Base for the brush kinds a region or template can use as background. Equality compares only
    /// Transparency, but Equals(object) also requires the exact same runtime type.
    /// </summary>
    public abstract class BrushSettings : IEquatable<BrushSettings>
    {
        public double Transparency { get; protected set; }

        protected BrushSettings(double transparency)
        {
            Transparency = transparency;
        }

        #region EqualityHandling

        public bool Equals(BrushSettings other)
        {
            if (ReferenceEquals(null, other)) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Subclass fields such as colours, points or module name take no part in this
            // comparison, so two brushes of one kind differ only by Transparency.
            return Transparency.Equals(other.Transparency);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            if (obj.GetType() != GetType()) { return false; }
            return Equals((BrushSettings)obj);
        }

        public override int GetHashCode()
        {
            // Hashes only Transparency, consistent with Equals(BrushSettings).
            return Transparency.GetHashCode();
        }

        #endregion
    }
}
