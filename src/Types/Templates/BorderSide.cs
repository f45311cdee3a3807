/*
 * Holds margin, thickness, padding and corner radius for one edge of a border as integers,
 * compared and hashed by value.
 */
using System;

namespace Lorvalor.Platform.Configuration.Types.Templates
{
	#region Class BorderSide

	public class BorderSide : IEquatable<BorderSide>
	{
		#region Properties

		public int Margin { get; private set; }
		public int Thickness { get; private set; }
		public int Padding { get; private set; }
		public int CornerRadius { get; private set; }

		#endregion

		#region Methods

		public BorderSide(int margin, int thickness, int padding, int cornerRadius)
		{
			this.Margin = margin;
			this.Thickness = thickness;
			this.Padding = padding;
			this.CornerRadius = cornerRadius;
		}

		/// <summary>
		/// Uses one value for all four measures, so BorderSide(1) has margin, thickness, padding
		/// and corner radius all equal to 1.
		/// </summary>
		public BorderSide(int all)
		{
			this.Margin = all;
			this.Thickness = all;
			this.Padding = all;
			this.CornerRadius = all;
		}

		public bool Equals(BorderSide other)
		{
			if (other == null) return false;
			if (object.ReferenceEquals(this, other)) return true;

			return this.Margin == other.Margin
				&& this.Thickness == other.Thickness
				&& this.Padding == other.Padding
				&& this.CornerRadius == other.CornerRadius;
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (object.ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != this.GetType()) return false;

			return this.Equals((BorderSide) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Fields are folded in the order margin, thickness, padding, corner radius, so
				// swapping two different values normally changes the hash; unchecked lets overflow
				// wrap silently.
				int hashCode = this.Margin;
				hashCode = (hashCode * 397) ^ this.Thickness;
				hashCode = (hashCode * 397) ^ this.Padding;
				hashCode = (hashCode * 397) ^ this.CornerRadius;

				return hashCode;
			}
		}

		#endregion
	}

	#endregion
}
