// Stand-in for the maker's shared library (Lorvalor.Platform.Common), which no registry serves:
// dictionary look-ups by key name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorvalor.Platform.Common
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Gives the dictionary's own key that equals the name ignoring case, or null.
        /// </summary>
        public static string KeyIgnoreCase(this IDictionary<string, object> dictionary, string name)
        {
            return dictionary.Keys.FirstOrDefault(key => string.Equals(key, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
