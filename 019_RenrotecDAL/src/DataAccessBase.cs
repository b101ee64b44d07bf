using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Linq;
using Renrotec.DAL.EntityFramework;
using System.Configuration;

namespace Renrotec.DAL {

    /// <summary>
    /// Database access base
    /// </summary>
    /// <typeparam name="TEntityObject"></typeparam>
    public abstract class DataAccessBase<TEntityObject> : Renrotec.DAL.Interface.IDataAccess<TEntityObject>, IDisposable
        where TEntityObject : class
    {
        #region Variables 
       
        private RenrotecDataEntities _context;
        private bool _blnDisposed;

        #endregion

        #region Default Constructor
        /// <summary>
        /// Creates a database access layer with a new context.
        /// </summary>
        [Obsolete("Injection IDataStoreUnitOfWork dependency for data access")]
        protected DataAccessBase()
        {
            _context = new RenrotecDataEntities();
            int curTimeOut = 180;

            //Configurable CommandTimeOut
            if (ConfigurationManager.AppSettings.AllKeys.Contains("CommandTimeout"))
            {
                // TryParse sets curTimeOut to 0 when the setting is missing a number or not an
                // integer, so the floor on the next step restores the 180-second minimum.
                Int32.TryParse(ConfigurationManager.AppSettings["CommandTimeout"], out curTimeOut);
            }

            // The timeout never drops below 180 seconds: a configured 60 becomes 180, while 600
            // stays 600.
            curTimeOut = curTimeOut >= 180 ? curTimeOut : 180;
            ((IObjectContextAdapter)this._context).ObjectContext.CommandTimeout = curTimeOut;
        }

        [Obsolete("Injection IDataStoreUnitOfWork dependency for data access")]
        protected DataAccessBase(System.Data.Entity.Core.EntityClient.EntityConnection connection)
        {
            // The context runs on the given connection's database connection, with its own model.
            // It keeps the default command timeout because the minimum is applied only in the
            // parameterless constructor.
            _context = new RenrotecDataEntities(connection.StoreConnection);
        }

        /// <summary>
        /// Gets the data context.
        /// </summary>
        /// <value>The data context.</value>
        [Obsolete("Injection IDataStoreUnitOfWork dependency for data access")]
        public RenrotecDataEntities DataContext
        {
            get
            {
                // A context is created on first access if none is held, so callers always get a
                // usable context through this property.
                if (_context == null)
                {
                    _context = new RenrotecDataEntities();
                }

                return _context;
            }
        }
        #endregion                                

        #region CRUD Methodes

        /// <summary>
        /// Select all data
        /// </summary>
        /// <returns></returns>
        public abstract List<TEntityObject> SelectRecordAll();
        public abstract TEntityObject SelectRecordById(Guid id);

        #region Insert         

        public abstract Guid InsertRecord(TEntityObject entity, Guid currentUser);
        /// <summary>
        /// Called on Pre – Insert operation
        /// </summary>
        /// <param name="entity">The entity that has to be inserted.</param>
        protected internal virtual void OnPreInsert(TEntityObject entity, Guid currentUser) { }

        /// <summary>
        /// Called on Post – Insert operation
        /// </summary>
        /// <param name="entity">The entity that got inserted.</param>
        protected internal virtual void OnPostInsert(TEntityObject entity, Guid currentUser) { }
        #endregion

        #region Update

        /// <summary>
        /// Update the entity
        /// </summary>
        /// <param name="entity">The entity that has to be updated.</param>
        public virtual void UpdateRecord(TEntityObject entity, Guid currentUser)
        {
            OnPreUpdate(entity, currentUser);            
            // Every pending change tracked by the shared context is saved here, not only changes
            // to this entity.
            DataContext.SaveChanges();
            // OnPostUpdate runs only when SaveChanges succeeds. If saving throws, the exception
            // skips this hook.
            OnPostUpdate(entity, currentUser);
        }

        protected internal virtual void OnPreUpdate(TEntityObject entity, Guid currentUser) { }

        protected internal virtual void OnPostUpdate(TEntityObject entity, Guid currentUser) { }
        #endregion

        #region Delete
        /// <summary>
        /// Deletes the specified entity.
        /// </summary>
        /// <param name="entity">The entity to delete.</param>
        public virtual void DeleteRecord(TEntityObject entity, Guid currentUser)
        {
            // The entity is marked for removal before OnPreDelete runs, so the hook sees it
            // already in the Deleted state and the removal is written only by SaveChanges.
            DataContext.Set<TEntityObject>().Remove(entity);
            OnPreDelete(entity, currentUser);            
            DataContext.SaveChanges();
            OnPostDelete(entity, currentUser);
        }


        /// <summary>
        /// Called on Pre – delete operation
        /// </summary>
        /// <param name="entity">The entity that has to be deleted.</param>
        protected internal virtual void OnPreDelete(TEntityObject entity, Guid currentUser) { }

        /// <summary>
        /// Called on Post – delete operation
        /// </summary>
        /// <param name="entity">The entity that got deleted.</param>
        protected internal virtual void OnPostDelete(TEntityObject entity, Guid currentUser) { }
        #endregion        

        #endregion

        #region IDisposable Implementation      

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the data context
        /// </summary>
        /// <param name="blnDisposing"></param>
        public virtual void Dispose(bool blnDisposing)
        {
            // Repeated calls do nothing after the first, so disposing twice is harmless.
            if (!_blnDisposed)
            {
                // The context is released only on an explicit Dispose. From the finalizer it is
                // left alone, because it may already have been finalized.
                if (blnDisposing)
                {
                    // This goes through DataContext, so a context that was never created is built
                    // here and then disposed at once.
                    DataContext.Dispose();
                }
                _blnDisposed = true;
            }
        }       

        /// <summary>
        /// Destructor
        /// </summary>
        ~DataAccessBase()
        {
            // Passing false keeps the finalizer from touching the managed context.
            Dispose(false);
        }
        #endregion
    }
}
