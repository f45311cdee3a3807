using System;
using System.ComponentModel;
using Lorvalor.Platform.Configuration.Interfaces;
using Lorvalor.Platform.Configuration.Types.Content;

namespace Lorvalor.Platform.Configuration.Types.Settings
{
    /// <summary>
    /// A content item scheduled on a target between two times with a priority. Equality and hashing
    /// cover all five members.
    /// </summary>
    [ImmutableObject(true)]
    public class ContentTaskSettings : IEquatable<ContentTaskSettings>
    {
        public DateTime StartTime { get; }
        public DateTime EndTime { get; }
        public int Priority { get; }
        public string Target { get; }
        public IContentStructureSettings<MediumSettings> Content { get; }

        public ContentTaskSettings(DateTime startTime, DateTime endTime, int priority, string target, IContentStructureSettings<MediumSettings> content)
        {
            StartTime = startTime;
            EndTime = endTime;
            Priority = priority;
            Target = target;
            Content = content;
        }


        #region EQUALITY MEMBERS

        public bool Equals(ContentTaskSettings other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return StartTime.Equals(other.StartTime) && EndTime.Equals(other.EndTime) && Priority == other.Priority && string.Equals(Target, other.Target) && Equals(Content, other.Content);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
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
            return Equals((ContentTaskSettings)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {// ReSharper disable NonReadonlyMemberInGetHashCode
                var hashCode = StartTime.GetHashCode();
                hashCode = (hashCode * 397) ^ EndTime.GetHashCode();
                hashCode = (hashCode * 397) ^ Priority;
                hashCode = (hashCode * 397) ^ (Target?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (Content?.GetHashCode() ?? 0);
                return hashCode;
                // ReSharper restore NonReadonlyMemberInGetHashCode
            }
        }
        #endregion

        /// <summary>
        /// True when this task wins over b: a larger Priority number wins. Example: this 5, b 3
        /// gives true. On equal priority, this wins when it starts after b, so with b at 10:00 and
        /// this at 10:05 it gives true; on the same start, the one that ends first wins.
        /// </summary>
        public bool HasHigherPriority(ContentTaskSettings b)
        {
            return b.Priority < Priority || (b.Priority == Priority && (b.StartTime < StartTime || (b.StartTime == StartTime && b.EndTime > EndTime)));
        }
    }
}
