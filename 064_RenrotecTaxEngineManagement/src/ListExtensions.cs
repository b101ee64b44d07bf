using System.Collections.Generic;

namespace Renrotec.Common.Utilities
{
    public static class ListExtensions
    {
        /// <summary>
        /// A copy of the list and of every item in it (binary round trip, so the items must be
        /// serializable).
        /// </summary>
        public static List<T> DeepClone<T>(this List<T> list)
        {
            return ObjUtils.DeepClone(list);
        }
    }
}
