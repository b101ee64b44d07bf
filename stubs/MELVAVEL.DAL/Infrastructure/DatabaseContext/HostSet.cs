// Stand-in for the MELVAVEL cloud back office: one table of the host's data, held in memory and
// shared by every context of the process (as the rows of a database are), queried with LINQ.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace MELVAVEL.DAL.Infrastructure.DatabaseContext
{
    public class HostSet<T> : IQueryable<T> where T : class
    {
        private static readonly List<T> Rows = new List<T>();

        public T Add(T entity)
        {
            lock (Rows)
            {
                Rows.Add(entity);
            }
            return entity;
        }

        public bool Remove(T entity)
        {
            lock (Rows)
            {
                return Rows.Remove(entity);
            }
        }

        private IQueryable<T> Query
        {
            get
            {
                lock (Rows)
                {
                    return Rows.ToList().AsQueryable();
                }
            }
        }

        public Type ElementType => typeof(T);

        public Expression Expression => Query.Expression;

        public IQueryProvider Provider => Query.Provider;

        public IEnumerator<T> GetEnumerator() => Query.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
