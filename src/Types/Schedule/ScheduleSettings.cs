/*
 * Base for playlist settings that share an identity, fading, tags, a media plan, a play length,
 * transparency, volume, scope, cut and static content. The first constructor sets every value and
 * starts Tags and MediaPlan empty; the second runs it and then replaces both with EList values
 * built from the given lists. Subclasses supply UsedContent and may layer their own equality on
 * top. The Equals overloads here all funnel into a member-by-member comparison that is guarded by
 * an exact runtime-type check.
 */
using System;
using System.Collections.Generic;
using Lorvalor.Platform.Common.Attributes;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Interfaces;
using Lorvalor.Platform.Configuration.Types.Content;

namespace Lorvalor.Platform.Configuration.Types.Schedule
{
	/// <summary>
	/// Generic class for playlist - subplaylist settings.
	/// </summary>
	public abstract class ScheduleSettings<T> : IContentStructureSettings<T>, IEquatable<IContentStructureSettings<T>>,
		IEquatable<ScheduleSettings<T>> where T : IContentSettings
	{
		#region PROPERTIES

		public string Id { get; protected set; }

		public string Name { get; protected set; }

		public FadingSettings Fading { get; protected set; }

		public EList<string> Tags { get; protected set; }

		public EList<MediaPlan> MediaPlan { get; protected set; }

		/// <summary>
		/// Length is the only property with a public setter, so it can change after construction.
		/// Because it feeds GetHashCode, set it before an instance goes into a hash-based
		/// collection, not after.
		/// </summary>
		public PlayLength Length { get; set; }

		public double Transparency { get; private set; }

		public double Volume { get; private set; }

		public string Scope { get; private set; }

		public int Cut { get; private set; }

		public bool Durable { get; private set; }

		public StaticContentSettings<T> StaticContent { get; private set; }

		[InnerSystemProperty]
		public abstract EList<T> UsedContent { get; }

		#endregion

		#region CONSTRUCTORS

		/// <summary>
		/// When omitted, transparency defaults to 0.0 and volume to 1.0, and length may stay null.
		/// </summary>
		protected ScheduleSettings(string id, string name, FadingSettings fading, StaticContentSettings<T> staticContent,
			string scope, int cut, PlayLength length = null, double transparency = 0.0, double volume = 1.0)
		{
			Id = id;
			Name = name;
			Fading = fading;
			Tags = new EList<string>();
			MediaPlan = new EList<MediaPlan>();
			StaticContent = staticContent;
			Length = length;
			Transparency = transparency;
			Volume = volume;
			Scope = scope;
			Cut = cut;
			// Durable is derived rather than passed in: a cut of 5 gives true, while 0 or -1 gives
			// false.
			Durable = Cut > 0;
		}

		/// <summary>
		/// The first constructor runs first, so the empty lists it creates are then replaced by
		/// lists built from tags and mediaPlan.
		/// </summary>
		protected ScheduleSettings(string id, string name, FadingSettings fading, List<string> tags, List<MediaPlan> mediaPlan,
			StaticContentSettings<T> staticContent, PlayLength length, double transparency, double volume,
			string scope, int cut) : this(id, name, fading, staticContent, scope, cut, length, transparency, volume)
		{
			Tags = EList<string>.FromList(tags);
			MediaPlan = EList<MediaPlan>.FromList(mediaPlan);
		}

		#endregion

		/// <summary>
		/// Any implementation that is not a ScheduleSettings compares unequal; the rest compare as
		/// Equals(object) does, by runtime type and the subclass's members.
		/// </summary>
		public bool Equals(IContentStructureSettings<T> other)
		{
			ScheduleSettings<T> o = other as ScheduleSettings<T>;
			if (o == null)
			{
				return false;
			}

			return Equals((object)o);
		}

		/// <summary>
		/// Fading, Tags, MediaPlan, Length and StaticContent go through object.Equals, so they
		/// match when both are null or when their own Equals agrees. The doubles compare with
		/// double.Equals, which treats NaN as equal to NaN.
		/// </summary>
		public bool Equals(ScheduleSettings<T> other)
		{
			if (other == null)
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return string.Equals(Id, other.Id) && string.Equals(Name, other.Name) &&
			       Equals(Fading, other.Fading) && Equals(Tags, other.Tags) &&
			       Equals(MediaPlan, other.MediaPlan) && Equals(Length, other.Length) && Transparency.Equals(other.Transparency) &&
			       Volume.Equals(other.Volume) && string.Equals(Scope, other.Scope) && Cut == other.Cut &&
			       Durable == other.Durable && Equals(StaticContent, other.StaticContent);
		}

		/// <summary>
		/// Rejects any object whose runtime type differs from this one, so instances of two
		/// different subclasses never compare equal even when their values match.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((ScheduleSettings<T>) obj);
		}

		/// <summary>
		/// Combines the same members Equals compares, using the same multiply-by-397-and-XOR
		/// pattern. A null reference contributes 0, and unchecked arithmetic lets the value wrap.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				// ReSharper disable NonReadonlyMemberInGetHashCode
				int hashCode = (Id != null ? Id.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ (Name != null ? Name.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ (Fading != null ? Fading.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ (Tags != null ? Tags.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ (MediaPlan != null ? MediaPlan.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ (Length != null ? Length.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ Transparency.GetHashCode();
				hashCode = (hashCode*397) ^ Volume.GetHashCode();
				hashCode = (hashCode*397) ^ (Scope != null ? Scope.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ Cut;
				hashCode = (hashCode*397) ^ Durable.GetHashCode();
				hashCode = (hashCode*397) ^ (StaticContent != null ? StaticContent.GetHashCode() : 0);
				// ReSharper restore NonReadonlyMemberInGetHashCode
				return hashCode;
			}
		}
	}
}
