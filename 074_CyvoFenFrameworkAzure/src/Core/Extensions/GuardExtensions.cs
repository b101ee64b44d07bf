/*
 * Every guard either throws or returns its input unchanged. A failed null check throws
 * ArgumentNullException, and a failed predicate throws ArgumentException. The string guards run
 * the null check first, so a null string is reported as ArgumentNullException rather than passed
 * to a predicate.
 */
using System;
using System.Collections.Generic;

namespace CyvoFen.Framework.Core.Extensions
{
    /// <summary>
    /// Argument guards that return the checked value, so a check and an assignment fit on one line.
    /// </summary>
    public static class GuardExtensions
    {
        /// <summary>
        /// For a non-nullable value type T this comparison is never true, so the guard just returns
        /// the value; a null Nullable&lt;T&gt; does throw.
        /// </summary>
        public static T ThrowIfNull<T>(this T value, string paramName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(paramName);
            }

            return value;
        }

        public static T ThrowIfNull<T>(this T value, string paramName, string message)
        {
            if (value == null)
            {
                throw new ArgumentNullException(paramName, message);
            }

            return value;
        }

        /// <summary>
        /// The predicate receives the value itself and decides whether it is rejected. The optional
        /// message may be null, in which case ArgumentException supplies its own default text.
        /// </summary>
        public static T ThrowIf<T>(this T value, string paramName, Func<T, bool> predicate, string message = null)
        {
            if (predicate(value))
            {
                throw new ArgumentException(message, paramName);
            }

            return value;
        }

        /// <summary>
        /// Passes a null paramName, so the thrown ArgumentException has no ParamName.
        /// </summary>
        public static T ThrowIf<T>(this T value, Func<T, bool> predicate, string message)
        {
            return value.ThrowIf(null, predicate, message);
        }

        public static T ThrowIfDefault<T>(this T value, string paramName) where T : struct
        {
            // Rejects the type's default value, for example 0 for int or Guid.Empty for Guid. The
            // struct constraint means null never reaches this guard.
            return value.ThrowIf(paramName, v => EqualityComparer<T>.Default.Equals(v, default(T)), "Value must not be the default.");
        }

        public static string ThrowIfNullOrWhiteSpace(this string value, string paramName)
        {
            // For null this throws ArgumentNullException. For "" or "  " the null check passes and
            // IsNullOrWhiteSpace then throws ArgumentException.
            return value.ThrowIfNull(paramName)
                        .ThrowIf(paramName, string.IsNullOrWhiteSpace, "Value must not be empty or white space.");
        }

        public static string ThrowIfNullOrWhiteSpaceOrIf(this string value, string paramName, Func<string, bool> predicate, string message = null)
        {
            // The caller's predicate runs only after the null and blank checks pass, so it never
            // sees a null, empty or blank string.
            return value.ThrowIfNullOrWhiteSpace(paramName)
                        .ThrowIf(paramName, predicate, message);
        }
    }
}
