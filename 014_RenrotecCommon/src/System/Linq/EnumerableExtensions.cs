/*
 * Do hands each element of a sequence to an action as it is enumerated and yields the element
 * unchanged, giving side effects inside a lazy pipeline.
 */
namespace System.Linq
{
    using System;
    using System.Collections.Generic;

    public static class EnumerableExtensions
    {
        public static IEnumerable<T> Do<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            // Nulls throw here, at call time, because DoImpl is an iterator; the action then runs
            // once per element on every enumeration of the result.
            return DoImpl(source, action);
        }

        private static IEnumerable<T> DoImpl<T>(IEnumerable<T> source, Action<T> action)
        {
            foreach(var item in source)
            {
                action(item);
                yield return item;
            }
        }
    }
}
