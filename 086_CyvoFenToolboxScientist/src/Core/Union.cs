/*
 * Holds one of two values, tagged by _isFirst. The implicit conversion from T1 or T2 picks the
 * side, and Match calls only that side's handler.
 */
namespace CyvoFen.Toolbox
{
    /// <summary>
    /// Holds exactly one of two values, set by assigning either type.
    /// </summary>
    public struct Union<T1, T2>
    {
        private readonly T1 _first;
        private readonly T2 _second;
        /// <summary>
        /// This is false in a zero-initialised struct, so default(Union&lt;T1, T2&gt;) matches as
        /// the second case with default(T2).
        /// </summary>
        private readonly bool _isFirst;

        private Union(T1 first, T2 second, bool isFirst)
        {
            _first = first;
            _second = second;
            _isFirst = isFirst;
        }

        public static implicit operator Union<T1, T2>(T1 value)
        {
            return new Union<T1, T2>(value, default(T2), true);
        }

        public static implicit operator Union<T1, T2>(T2 value)
        {
            return new Union<T1, T2>(default(T1), value, false);
        }

        public TResult Match<TResult>(System.Func<T1, TResult> first, System.Func<T2, TResult> second)
        {
            return _isFirst ? first(_first) : second(_second);
        }
    }
}
