/*
 * Describes when playback ends: after a fixed time, at an exact moment, when the first or all
 * content ends, or never. Setters are private, so the shared Default and Indefinite instances
 * cannot be altered from outside, and ReplaceEndType works on a copy made by Clone. Values compare
 * equal only when end type, length and end time all match.
 */
using System;
using System.Collections.Generic;
using Lorvalor.Platform.Common.Types.Modern;

namespace Lorvalor.Platform.Configuration.Types
{
	public class PlayLength : IEquatable<PlayLength>
	{
		/// <summary>
		/// Default ends when all content has ended and has no length or end time, as the property
		/// initializer sets.
		/// </summary>
		public static PlayLength Default { get; } = new PlayLength();
		public static PlayLength Indefinite { get; } = new PlayLength(ContentEndedType.Indefinite, null, null);

		public TimeSpan? TimeLength { get; private set; }
		public ContentEndedType EndType { get; private set; } = ContentEndedType.AllContentEnded;
		public DateTime? PreciseEndTime { get; private set; }

		public PlayLength() { }

		public PlayLength(ContentEndedType endType, TimeSpan? timeLength = null, DateTime? preciseEndTime = null)
		{
			this.TimeLength = timeLength;
			this.EndType = endType;
			this.PreciseEndTime = preciseEndTime;
		}

		public enum ContentEndedType
		{
			TimeLength
			, FirstContentEnded
			, AllContentEnded
			, FirstOccured
			, PreciseEndTime
			, Indefinite
		}

		/// <summary>
		/// Vrátí instanci PlayLength s délkou zobrazení odpovídající danému počtu sekund.
		/// Není-li počet sekund kladný, vrátí se PlayLength nastavena jako DEFAULT.
		/// </summary>
		public static PlayLength FromSeconds(int seconds)
		{
			// Zero or negative input returns the shared Default instance; for example, 90 gives
			// EndType TimeLength with a length of 00:01:30.
			return seconds <= 0 ? Default : new PlayLength(ContentEndedType.TimeLength, TimeSpan.FromSeconds(seconds), null);
		}

		/// <summary>
		/// Vrátí instanci PlayLength s nastavenou PRECISE EndTime na předanou hodnotu
		/// </summary>
		public static PlayLength FromPreciseTime(DateTime preciseEndTime)
		{
			return new PlayLength(ContentEndedType.PreciseEndTime, null, preciseEndTime);
		}

		public PlayLength ReplaceEndType(ContentEndedType newEndType)
		{
			// Copy first, so the original, possibly the shared Default, stays unchanged.
			PlayLength retVal = (PlayLength) this.Clone();
			retVal.EndType = newEndType;

			return retVal;
		}

		public object Clone()
		{
			return new PlayLength{ TimeLength = this.TimeLength, EndType = this.EndType, PreciseEndTime = this.PreciseEndTime};
		}

		public override string ToString()
		{
			// The end type always comes first, then whichever of length and end time are set, for
			// example "TimeLength, 00:01:30".
			List<string> buffer = new List<string> { this.EndType.ToString() };
			if (this.TimeLength != null) buffer.Add(this.TimeLength.ToString());
			if (this.PreciseEndTime != null) buffer.Add(this.PreciseEndTime.ToString());

			return string.Join(", ", buffer);
		}

		public bool Equals(PlayLength other)
		{
			if (other == null) return false;
			if (object.ReferenceEquals(this, other)) return true;

			return this.EndType == other.EndType && this.TimeLength.Equals(other.TimeLength) && this.PreciseEndTime.Equals(other.PreciseEndTime);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (object.ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != this.GetType()) return false;

			return this.Equals((PlayLength) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return ((((int) this.EndType * 397) ^ this.TimeLength.GetHashCode()) * 397) ^ this.PreciseEndTime.GetHashCode();
			}
		}
	}
}
