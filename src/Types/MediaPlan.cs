/*
 * Immutable description of a media plan with optional dates, an event length, a scheduling rule
 * and a link to a parent plan, compared by value across all fields. Equality and hashing both walk
 * the ParentMediaPlan chain, so two plans match only when their whole ancestry matches too.
 */
using System;

namespace Lorvalor.Platform.Configuration.Types
{
	public class MediaPlan : IEquatable<MediaPlan>
	{
		public string Id { get; private set; }
		public MediaPlan ParentMediaPlan { get; private set; }
		public string Name { get; private set; }
		public DateTime? StartDate { get; private set; }
		public DateTime? EndDate { get; private set; }
		public TimeSpan? EventLength { get; private set; }
		public string Info { get; private set; }
		public TimeIntervalDefinition IntervalDefinition { get; private set; }

		public MediaPlan(string id, MediaPlan parentMediaPlan, string name, DateTime? startDate, DateTime? endDate, TimeSpan? eventLength, string info, TimeIntervalDefinition intervalDefinition)
		{
			this.Id = id;
			this.ParentMediaPlan = parentMediaPlan;
			this.Name = name;
			this.StartDate = startDate;
			this.EndDate = endDate;
			this.EventLength = eventLength;
			this.Info = info;
			this.IntervalDefinition = intervalDefinition;
		}

		/// <summary>
		/// Each field is compared by value. ParentMediaPlan goes through object.Equals, which comes
		/// back into this method for the parent, so the comparison recurses up the chain until it
		/// meets a null parent or a reference match.
		/// </summary>
		public bool Equals(MediaPlan other)
		{
			if (other == null) return false;
			if (object.ReferenceEquals(this, other)) return true;

			return string.Equals(this.Id, other.Id)
				&& object.Equals(this.ParentMediaPlan, other.ParentMediaPlan)
				&& string.Equals(this.Name, other.Name)
				&& this.StartDate.Equals(other.StartDate)
				&& this.EndDate.Equals(other.EndDate)
				&& this.EventLength.Equals(other.EventLength)
				&& string.Equals(this.Info, other.Info)
				&& object.Equals(this.IntervalDefinition, other.IntervalDefinition);
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (object.ReferenceEquals(this, obj)) return true;
			// Because the types must match exactly, an instance of a derived class never equals a
			// base MediaPlan through this overload, even with identical fields.
			if (obj.GetType() != this.GetType()) return false;

			return this.Equals((MediaPlan) obj);
		}

		public override int GetHashCode()
		{
			// The fields are folded in order by multiplying by 397 and XOR-ing; unchecked lets the
			// product wrap on overflow instead of throwing, and null fields contribute 0.
			unchecked
			{
				var hashCode = (this.Id != null ? this.Id.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (this.ParentMediaPlan != null ? this.ParentMediaPlan.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (this.Name != null ? this.Name.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ this.StartDate.GetHashCode();
				hashCode = (hashCode * 397) ^ this.EndDate.GetHashCode();
				hashCode = (hashCode * 397) ^ this.EventLength.GetHashCode();
				hashCode = (hashCode * 397) ^ (this.Info != null ? this.Info.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (this.IntervalDefinition != null ? this.IntervalDefinition.GetHashCode() : 0);
				return hashCode;
			}
		}
	}
}
