// Stand-in for the few WPF (PresentationCore) media types that the configuration library uses:
// WPF does not exist under Mono. Only the members the library calls are here.
using System;
using System.Globalization;

namespace System.Windows.Media
{
    public enum Stretch
    {
        None = 0,
        Fill = 1,
        Uniform = 2,
        UniformToFill = 3
    }

    public struct Color : IEquatable<Color>
    {
        public byte A { get; private set; }
        public byte R { get; private set; }
        public byte G { get; private set; }
        public byte B { get; private set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public bool Equals(Color other)
        {
            return A == other.A && R == other.R && G == other.G && B == other.B;
        }

        public override bool Equals(object obj)
        {
            return obj is Color other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (A << 24) | (R << 16) | (G << 8) | B;
        }
    }

    public static class Colors
    {
        public static Color Black => Color.FromArgb(0xFF, 0, 0, 0);
    }

    public class ColorConverter
    {
        /// <summary>
        /// Reads "#RGB", "#ARGB", "#RRGGBB", "#AARRGGBB" or a known colour name and returns a boxed
        /// Color; anything else throws FormatException.
        /// </summary>
        public static object ConvertFromString(string value)
        {
            var text = value?.Trim() ?? throw new ArgumentNullException(nameof(value));

            if (!text.StartsWith("#"))
            {
                // Known names come from System.Drawing here, whose list also holds system colours
                // such as Control that WPF's converter rejects; WPF also reads sc# scRGB strings,
                // which this stub throws FormatException for.
                var known = System.Drawing.Color.FromName(text);
                if (!known.IsKnownColor)
                {
                    throw new FormatException($"Token is not valid: '{value}'.");
                }

                return Color.FromArgb(known.A, known.R, known.G, known.B);
            }

            var digits = text.Substring(1);
            if (!uint.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out _))
            {
                throw new FormatException($"Token is not valid: '{value}'.");
            }

            switch (digits.Length)
            {
                case 3:
                    return Color.FromArgb(0xFF, Nibble(digits, 0), Nibble(digits, 1), Nibble(digits, 2));
                case 4:
                    return Color.FromArgb(Nibble(digits, 0), Nibble(digits, 1), Nibble(digits, 2), Nibble(digits, 3));
                case 6:
                    return Color.FromArgb(0xFF, Pair(digits, 0), Pair(digits, 2), Pair(digits, 4));
                case 8:
                    return Color.FromArgb(Pair(digits, 0), Pair(digits, 2), Pair(digits, 4), Pair(digits, 6));
                default:
                    throw new FormatException($"Token is not valid: '{value}'.");
            }
        }

        private static byte Nibble(string digits, int index)
        {
            var nibble = System.Convert.ToByte(digits.Substring(index, 1), 16);
            return (byte)(nibble * 17);
        }

        private static byte Pair(string digits, int index)
        {
            return System.Convert.ToByte(digits.Substring(index, 2), 16);
        }
    }
}
