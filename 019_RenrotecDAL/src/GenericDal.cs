using System;
using System.Configuration;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Transactions;
using Renrotec.DAL.Interface;

namespace Renrotec.DAL
{
    /// <summary>
    /// Base for the entity data-access classes; each instance owns one RenrotecModelContainer and
    /// disposes it, so entities it returns stay tracked by that context until disposal.
    /// </summary>
    public abstract class GenericDal<TEntityObject> : IDataAccess<TEntityObject>, IDisposable where TEntityObject : class
    {
        #region private members

        private RenrotecModelContainer _context;
        private bool _disposed;
        private TransactionScope _scope;

        #endregion

        #region public members

        protected abstract Func<TEntityObject, Guid> PrimaryKeyField { get; }

        #endregion

        #region Public Interface implementation

        public abstract System.Collections.Generic.List<TEntityObject> SelectRecordAll();
        public abstract TEntityObject SelectRecordById(Guid id);
        

        public virtual Guid InsertRecord(TEntityObject entity, Guid currentUser)
        {
            DataContext.Set<TEntityObject>().Add(entity);
            OnPreInsert(entity, currentUser);
            DataContext.SaveChanges();
            OnPostInsert(entity, currentUser);
            return PrimaryKeyField(entity);
        }


        #endregion


        #region default constructor

        [Obsolete("Inject IConfigurationUnitOfWork dependency for data access")]
        protected GenericDal()
        {
            _context = new RenrotecModelContainer();
        }

        [Obsolete("Inject IConfigurationUnitOfWork dependency for data access")]
        protected GenericDal(EntityConnection connection)
        {
            // The context runs on the given connection's database connection, with its own model.
            _context = new RenrotecModelContainer(connection.StoreConnection);

            var commandTimeout = 180;

            // Only the connection-taking constructor applies the timeout; the parameterless one
            // keeps the context default.
            if (ConfigurationManager.AppSettings.AllKeys.Contains("CommandTimeout"))
            {
                int.TryParse(ConfigurationManager.AppSettings["CommandTimeout"], out commandTimeout);
            }

            // Clamps the timeout to a floor of 180 seconds: a setting of 60 becomes 180, 600 stays
            // 600, and an unparsable value leaves TryParse writing 0, which also becomes 180.
            commandTimeout = commandTimeout >= 180 ? commandTimeout : 180;
            ((IObjectContextAdapter)_context).ObjectContext.CommandTimeout = commandTimeout;
        }

        #endregion


        [Obsolete("Inject IConfigurationUnitOfWork dependency for data access")]
        internal RenrotecModelContainer DataContext
        {
            get
            {
                // Recreates the context lazily if it was never set, so every query and save goes
                // through one shared context per instance.
                if (null == _context)
                {
                    _context = new RenrotecModelContainer();
                }
                return _context;
            }
        }


        #region Pre and Post insert events

        protected internal virtual void OnPreInsert(TEntityObject entity, Guid currentUser)
        {
        }

        protected internal virtual void OnPostInsert(TEntityObject entity, Guid currentUser)
        {
        }

        #endregion 

        #region Update Record
        public void UpdateRecord(TEntityObject entity, Guid currentUser)
        {
            this.OnPreUpdate(entity, currentUser);
            // Saves every pending change tracked by the shared context, not only the given entity,
            // so the entity must be one loaded or attached through this same instance.
            this.DataContext.SaveChanges();
            this.OnPostUpdate(entity, currentUser);
        }
        #endregion

        #region Pre and Post Update events

        protected internal virtual void OnPreUpdate(TEntityObject entity, Guid currentUser)
        {
        }

        protected internal virtual void OnPostUpdate(TEntityObject entity, Guid currentUser)
        {
        }


        #endregion 

        #region Delete Record
        public void DeleteRecord(TEntityObject entity, Guid currentUser)
        {
            // The entity is marked for removal before OnPreDelete runs, so an override sees it
            // already in the Deleted state; nothing is written until SaveChanges.
            this.DataContext.Set<TEntityObject>().Remove(entity);

            OnPreDelete(entity, currentUser);
            this.DataContext.SaveChanges();
            OnPostDelete(entity, currentUser);
        }
        #endregion

        #region Pre and Post Delete events

        protected internal virtual void OnPreDelete(TEntityObject entity, Guid currentUser)
        {
        }

        protected internal virtual void OnPostDelete(TEntityObject entity, Guid currentUser)
        {
        }

        #endregion 


        public int? GetMaxLength(TEntityObject entity, string propertyName)
        {
            throw new NotSupportedException();
        }


        #region Disposal

        //Implement IDisposable.
        //Do not make this method virtual.
        //A derived class should not be able to override this method.

        public void Dispose()
        {
            // The scope is disposed before the context so any ambient transaction ends before its
            // connection goes away.
            if (_scope != null)
                _scope.Dispose();

            this.Dispose(true);

            //Tell the GC that the Finalize process no longer needs
            //to be run for this object.
            GC.SuppressFinalize(this);
        }

        //Dispose(bool disposing) executes in two distinct scenarios.
        //If disposing equals true, the method has been called directly
        //or indirectly by a user's code and managed and unmanaged resources
        //can be disposed.
        //If disposing equals false, the method has been called by the 
        //runtime from inside the finalizer and you should not reference 
        //other objects. Only unmanaged resources can be disposed.

        public virtual void Dispose(bool blnDisposing)
        {
            // The flag makes repeated Dispose calls harmless; the context is disposed only once.
            if (!this._disposed)
            {
                if (blnDisposing)
                {
                    // Dispose the objects
                    this.DataContext.Dispose();
                }
                // Note disposing has been done.
                this._disposed = true;
            }
        }

        //Use C# destructor syntax for finalization code.
        //This destructor will run only if the Dispose method 
        //does not get called.
        //It gives your base class the opportunity to finalize.
        //Do not provide destructors in types derived from this class.
        ~GenericDal()
        {
            //Do not re-create Dispose clean-up code here.
            //Calling Dispose(false) is optimal in terms of
            //readability and maintainability.
            Dispose(false);
        }
        #endregion
        
        #region Transaction Control Methods

        protected void StartUncommittedReadScope()
        {
        }

        protected void EndUncommittedReadScope(bool scopeComplete)
        {
        }
             

        #endregion
    }
}
