// Stand-in for the maker's shared library (Lorvalor.Platform.Common), which no registry serves:
// a list that compares by content, element by element.
using System.Collections.Generic;
using System.Linq;

namespace Lorvalor.Platform.Common.Types.Modern
{
    public class EList<T> : List<T>
    {
        public EList()
        {
        }

        public EList(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// Copies the list into a new EList; null gives null.
        /// </summary>
        public static EList<T> FromList(IEnumerable<T> list)
        {
            return list == null ? null : new EList<T>(list);
        }

        public static bool ListEquals<TItem>(IList<TItem> first, IList<TItem> second)
        {
            if (ReferenceEquals(first, second))
            {
                return true;
            }

            if (first == null || second == null)
            {
                return false;
            }

            return first.SequenceEqual(second);
        }

        public override bool Equals(object obj)
        {
            return obj is EList<T> other && ListEquals(this, other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return this.Aggregate(17, (hash, item) => hash * 31 + (item?.GetHashCode() ?? 0));
            }
        }
    }
}
