using System;
using System.Collections.Generic;

namespace CyvoFen.Toolbox.Scientist.Internal
{
    /// <summary>
    /// Satisfies IEqualityComparer for when a delegate is passed instead.
    /// </summary>
    /// <typeparam name="T">The type of the comparable object.</typeparam>
    internal class LambdaComparer<T> : EqualityComparer<T>
    {
        /// <summary>
        /// Only equality comes from this delegate; hash codes come from the value's own
        /// GetHashCode.
        /// </summary>
        private Func<T, T, bool> _comparer;

        /// <summary>
        /// Initializes a new instance of a Lambda Comparer.
        /// </summary>
        /// <param name="comparer">The comparer to wrap into an IEqualityComparer.</param>
        public LambdaComparer(Func<T, T, bool> comparer)
        {
            _comparer = comparer;
        }

        /// <summary>
        /// Returns a value indicating whether two objects are equal using
        /// the provided comparer.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>A value indicating whether the objects are equal.</returns>
        public override bool Equals(T x, T y)
        {
            // The delegate alone decides equality. The comparer is used for a single Equals call
            // per finding.
            return _comparer(x, y);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <param name="obj">The object to examine.</param>
        /// <returns>A hash code for this instance.</returns>
        public override int GetHashCode(T obj)
        {
            // This is not derived from the delegate, so values the delegate calls equal may hash
            // differently if the comparer is used in a hashed collection.
            return obj.GetHashCode();
        }
    }
}
