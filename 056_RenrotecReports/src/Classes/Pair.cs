/*
 * Immutable two-value holder with value equality. Equals(object) accepts only the exact runtime
 * type Pair<T1, T2> and then hands off to the typed Equals, which compares both sides with
 * object.Equals. GetHashCode combines both hashes, so equal pairs hash alike.
 */
using System;

namespace Renrotec.Reports.Classes
{
    public class Pair<T1, T2>
    {
        public T1 Left { get; private set; }

        public T2 Right { get; private set; }

        public Pair(T1 t1, T2 t2)
        {
            Left = t1;
            Right = t2;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            
            // With no operator overload, == here is a reference check and serves as a shortcut for
            // the same instance.
            if (this == obj)
                return true;

            // An exact type match is required, so an instance of a derived type never equals a
            // plain Pair.
            if (obj.GetType() != typeof(Pair<T1, T2>))
                return false;

            return Equals((Pair<T1, T2>)obj);
        }

        public bool Equals(Pair<T1, T2> obj)
        {
            if (obj == null)
                return false;

            if (this == obj)
                return true;

            return object.Equals(obj.Left, Left) && object.Equals(obj.Right, Right);
        }

        public override int GetHashCode()
        {
            // Multiplication binds before XOR, so the expression is (Left*397)^Right. For int
            // pairs (1,2) this gives 399 and (2,1) gives 795, so swapped values usually land in
            // different buckets.
            return Left.GetHashCode() * 397 ^ Right.GetHashCode();
        }
    }
}
