/*
 * Holds a parent id and child id pair, together with a comparer that treats two pairs as equal
 * when both ids match, for use with APIs such as Distinct.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    public class JoinTable
    {
        public Guid ParentId;
        public Guid ChildId;
    }

    public class DistinctJoinTableComparer : IEqualityComparer<JoinTable>
    {
        public bool Equals(JoinTable x, JoinTable y)
        {
            return x.ParentId == y.ParentId && x.ChildId == y.ChildId;
        }

        public int GetHashCode(JoinTable obj)
        {
            // XOR of the two id hashes. A pair and its reverse get the same hash, but Equals still
            // tells them apart.
            return obj.ParentId.GetHashCode() ^ obj.ChildId.GetHashCode();
        }
    }
}
