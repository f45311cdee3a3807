/*
 * A single-colour brush. Every constructor ends in the ColorSettings constructor, and the byte
 * constructor defaults alpha to 255.
 */
using System.Windows.Media;

using Lorvalor.Platform.Configuration.Types.Settings;

namespace Lorvalor.Platform.Configuration.Types.Templates
{
    public class SolidColorBrushSettings : BrushSettings
    {
        public ColorSettings Color { get; private set; }

        public SolidColorBrushSettings(ColorSettings color, double transparency = 0.0) : base(transparency)
        {
            Color = color;
        }

        public SolidColorBrushSettings(byte r, byte g, byte b, byte a = 255, double transparency = 0.0) : this(new ColorSettings(r, g, b, a), transparency)
        {
        }

        public SolidColorBrushSettings(Color color, double transparency = 0.0) : this(new ColorSettings(color), transparency)
        {
        }

        protected override bool BrushEquals(BrushSettings other)
        {
            // Compares the wrapped colour values, not the ColorSettings references, so two
            // separately built settings with the same colour are equal.
            return Equals(Color?.Color, ((SolidColorBrushSettings)other).Color?.Color);
        }
    }
}
