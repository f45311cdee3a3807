/*
 * Describes a border as four independent sides plus a brush, with shortcut constructors for
 * uniform borders in one solid colour. Equality and hashing compare each side by value through
 * BorderSide and the brush through its own Equals.
 */
using System;
using System.Windows.Media;

namespace Lorvalor.Platform.Configuration.Types.Templates
{
	#region Class BorderSettings

	public class BorderSettings : IEquatable<BorderSettings>
	{
		#region Properties

		public BorderSide Left { get; private set; }
		public BorderSide Right { get; private set; }
		public BorderSide Top { get; private set; }
		public BorderSide Bottom { get; private set; }

		public BrushSettings BorderBrush { get; private set; }

		#endregion

		public BorderSettings(BorderSide left, BorderSide right, BorderSide top, BorderSide bottom, BrushSettings borderBrush)
		{
			this.Left = left;
			this.Right = right;
			this.Top = top;
			this.Bottom = bottom;
			this.BorderBrush = borderBrush;
		}

		/// <summary>
		/// All four properties point to the same BorderSide instance, which cannot be changed from
		/// outside because its setters are private.
		/// </summary>
		public BorderSettings(BorderSide all, BrushSettings borderBrush)
		{
			this.Left = all;
			this.Right = all;
			this.Top = all;
			this.Bottom = all;

			this.BorderBrush = borderBrush;
		}

		/// <summary>
		/// Each side gets margin 0, padding 0 and the given thickness and corner radius; for
		/// example, thickness 2 and radius 4 give BorderSide(0, 2, 0, 4) on every side.
		/// </summary>
		public BorderSettings(int thickness, int cornerRadius, Color color)
			: this(new BorderSide(0, thickness, 0, cornerRadius), new SolidColorBrushSettings(color))
		{
		}

		/// <summary>
		/// Square corners: thickness 3, for example, yields BorderSide(0, 3, 0, 0) on every side.
		/// </summary>
		public BorderSettings(int thickness, Color color)
			: this(thickness, 0, color)
		{
		}

		public bool Equals(BorderSettings other)
		{
			if (other == null) return false;
			if (object.ReferenceEquals(this, other)) return true;

			return object.Equals(this.Left, other.Left)
				&& object.Equals(this.Right, other.Right)
				&& object.Equals(this.Top, other.Top)
				&& object.Equals(this.Bottom, other.Bottom)
				&& object.Equals(this.BorderBrush, other.BorderBrush);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (object.ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != this.GetType()) return false;

			return this.Equals((BorderSettings) obj);
		}

		public override int GetHashCode()
		{
			// Null sides or a null brush count as 0, and unchecked lets the multiplications by 397
			// wrap.
			unchecked
			{
				int currentHash = this.Left != null ? this.Left.GetHashCode() : 0;
				currentHash = (currentHash * 397) ^ (this.Right != null ? this.Right.GetHashCode() : 0);
				currentHash = (currentHash * 397) ^ (this.Top != null ? this.Top.GetHashCode() : 0);
				currentHash = (currentHash * 397) ^ (this.Bottom != null ? this.Bottom.GetHashCode() : 0);
				currentHash = (currentHash * 397) ^ (this.BorderBrush != null ? this.BorderBrush.GetHashCode() : 0);

				return currentHash;
			}
		}
	}

	#endregion
}
