/*
 * Holds a linear gradient as a start point, an end point and a map from offset to colour, on top
 * of the shared transparency.
 */
using System.Collections.Generic;
using System.Windows;

using Lorvalor.Platform.Configuration.Types.Settings;

namespace Lorvalor.Platform.Configuration.Types.Templates
{
    /// <summary>
    /// Gradient along the line from Start to End.
    /// </summary>
    public class LinearGradientBrushSettings : BrushSettings
    {
        public Point Start { get; private set; }

        public Point End { get; private set; }

        public Dictionary<double, ColorSettings> GradientColorPoints { get; private set; }

        public LinearGradientBrushSettings(Point start, Point end, Dictionary<double, ColorSettings> gradientColorPoints, double transparency = 0.0) : base(transparency)
        {
            Start = start;
            End = end;
            GradientColorPoints = gradientColorPoints;
        }

        /// <summary>
        /// Builds the same brush from raw coordinates, the same as passing the two points.
        /// </summary>
        public LinearGradientBrushSettings(double startX, double startY, double endX, double endY, Dictionary<double, ColorSettings> gradientColorPoints, double transparency = 0.0) : base(transparency)
        {
            Start = new Point(startX, startY);
            End = new Point(endX, endY);
            GradientColorPoints = gradientColorPoints;
        }

        /// <summary>
        /// The cast relies on BrushSettings.Equals having already checked that other has this
        /// runtime type. Both points must match exactly in each coordinate. The colour maps must
        /// hold the same offsets with equal colours.
        /// </summary>
        protected override bool BrushEquals(BrushSettings other)
        {
            var brush = (LinearGradientBrushSettings)other;
            return Start == brush.Start && End == brush.End && ColorPointsEqual(GradientColorPoints, brush.GradientColorPoints);
        }
    }
}
