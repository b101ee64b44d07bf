/*
 * Pairs a parent id with a child id. DistinctJoinTableComparer treats two pairs as equal when both
 * ids match, for use with set operations such as Distinct.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class JoinTable
    {
        public Guid ParentId;
        public Guid ChildId;
    }

    public class DistinctJoinTableComparer : IEqualityComparer<JoinTable>
    {

        #region IEqualityComparer<JoinTable> Members

        public bool Equals(JoinTable x, JoinTable y)
        {
            return (x.ParentId == y.ParentId && x.ChildId == y.ChildId);
        }

        public int GetHashCode(JoinTable obj)
        {
            // XOR makes (A, B) and (B, A) hash alike, but Equals still tells them apart, so they
            // stay distinct.
            return obj.ParentId.GetHashCode() ^ obj.ChildId.GetHashCode();
        }

        #endregion
    }
}
