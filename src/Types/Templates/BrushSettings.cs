using System;
using System.Collections.Generic;
using System.Linq;
using Lorvalor.Platform.Configuration.Types.Settings;

namespace Lorvalor.Platform.Configuration.Types.Templates
{
    /// <summary>
    /// Base for the brush kinds a region or template can use as background. Equality requires the
    /// exact same runtime type, Transparency and the members each kind compares in BrushEquals.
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
            return GetType() == other.GetType() && Transparency.Equals(other.Transparency) && BrushEquals(other);
        }

        /// <summary>
        /// Compares the members of the brush kind; other has the same runtime type as this brush.
        /// </summary>
        protected abstract bool BrushEquals(BrushSettings other);

        /// <summary>
        /// Gradient colour points are equal when they hold the same offsets with the same colours.
        /// </summary>
        protected static bool ColorPointsEqual(Dictionary<double, ColorSettings> first, Dictionary<double, ColorSettings> second)
        {
            return ReferenceEquals(first, second) || first != null && second != null && first.Count == second.Count
                   && first.All(p => second.TryGetValue(p.Key, out var color) && Equals(p.Value?.Color, color?.Color));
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
            // Hashes only Transparency, which equal brushes share.
            return Transparency.GetHashCode();
        }

        #endregion
    }
}
