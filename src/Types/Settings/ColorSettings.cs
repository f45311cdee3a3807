/*
 * Stores a color as four separate bytes and rebuilds it on demand.
 */
using System.Windows.Media;
using Lorvalor.Platform.Common.Attributes;

namespace Lorvalor.Platform.Configuration.Types.Settings
{
	public class ColorSettings
	{
		public byte R { get; private set; }
		public byte G { get; private set; }
		public byte B { get; private set; }
		public byte A { get; private set; }

		[InnerSystemProperty]
		public System.Windows.Media.Color Color
		{
			// Alpha goes first because Color.FromArgb takes (a, r, g, b), while this class's
			// constructor takes (r, g, b, a).
			get { return Color.FromArgb(A, R, G, B); }
		}

		public ColorSettings(byte r, byte g, byte b, byte a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		public ColorSettings(Color color) : this(color.R, color.G, color.B, color.A)
		{

		}
	}
}
