using System;
using System.Data.Entity;
using System.Linq;
using Renrotec.DAL.EntityFramework.LocalDatabase;

namespace Renrotec.DAL
{
    /// <summary>
    /// Wraps one RenrotecModelContainer for the lifetime of this object; changes from Add, Remove
    /// and Update stay pending until Commit.
    /// </summary>
    public class SqlConfigurationUnitOfWork : IConfigurationUnitOfWork
    {
        private readonly RenrotecModelContainer _context = new RenrotecModelContainer();

        public void Add<T>(T obj) where T : class
        {
            _context.Set<T>().Add(obj);
        }

        public IQueryable<T> GetAll<T>() where T : class
        {
            return _context.Set<T>();
        }

        public void Remove<T>(T obj) where T : class
        {
            _context.Set<T>().Remove(obj);
        }

        /// <summary>
        /// Marks every property as modified, so SaveChanges writes the whole row, attaching the
        /// object first if it is not yet tracked.
        /// </summary>
        public void Update<T>(T obj) where T : class
        {
            _context.Entry(obj).State = EntityState.Modified;
        }

        public void Commit()
        {
            _context.SaveChanges();
        }

        /// <summary>
        /// Rollback is not supported; pending changes are kept until Commit or disposal of the
        /// context.
        /// </summary>
        public void Rollback()
        {
            throw new NotSupportedException();
        }
    }
}
