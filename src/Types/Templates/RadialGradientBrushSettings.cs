/*
 * Holds a radial gradient as a centre point and a map from offset to colour. The coordinate
 * constructor builds the centre point and chains to the point constructor.
 */
using System.Collections.Generic;
using System.Windows;

using Lorvalor.Platform.Configuration.Types.Settings;

namespace Lorvalor.Platform.Configuration.Types.Templates
{
    /// <summary>
    /// Gradient around Center.
    /// </summary>
    public class RadialGradientBrushSettings : BrushSettings
    {
        public Point Center { get; private set; }

        public Dictionary<double, ColorSettings> GradientColorPoints { get; private set; }

        public RadialGradientBrushSettings(Point center, Dictionary<double, ColorSettings> gradientColorPoints, double transparency = 0.0) : base(transparency)
        {
            Center = center;
            GradientColorPoints = gradientColorPoints;
        }

        public RadialGradientBrushSettings(double centerX, double centerY, Dictionary<double, ColorSettings> gradientColorPoints, double transparency = 0.0) : this(new Point(centerX, centerY), gradientColorPoints, transparency)
        {
        }

        /// <summary>
        /// The runtime-type check in BrushSettings.Equals covers this cast. Center must match
        /// exactly, and the colour maps are compared offset by offset, with two null maps counting
        /// as equal.
        /// </summary>
        protected override bool BrushEquals(BrushSettings other)
        {
            var brush = (RadialGradientBrushSettings)other;
            return Center == brush.Center && ColorPointsEqual(GradientColorPoints, brush.GradientColorPoints);
        }
    }
}
