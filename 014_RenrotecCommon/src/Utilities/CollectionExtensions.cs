/*
 * True for a null sequence or one with no elements; Any stops at the first element.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renrotec.Common.Utilities
{
    public static class CollectionExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }
    }
}
