/*
 * Entity Framework context that acts as the unit of work for notifications and their payloads. It
 * maps both entity types and exposes their sets. Callers can attach entities, mark them modified
 * or copy values onto them. Changes are saved through Commit, or through CommitAndRefreshChanges,
 * which retries after concurrency conflicts.
 */
namespace TorveTec.Infrastructure.Storage.TorveTec.UnitOfWork {
	using Entities;
	using log4net;
	using Mappings;
	using System;
	using System.Configuration;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Linq;


    public class TorveTecUnitOfWork : DbContext, ITorveTecUnitOfWork {
        #region Private Fields

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private IDbSet<Notification> _notifications;
        private IDbSet<NotificationPayload> _notificationPayloads;

        #endregion Private Fields
        #region Public Constructors
        /// <summary>
        /// Uses the TorveTecConnection connection string and reads the command timeout, in seconds,
        /// from the UnitOfWorkCommandTimeout app setting, with a floor of 30. For example, "120"
        /// gives 120 and "10" gives 30. Text that fails to parse leaves 0, which also becomes 30.
        /// </summary>
        public TorveTecUnitOfWork() : base("name=TorveTecConnection") {
            var ctx = ((IObjectContextAdapter)this).ObjectContext;
            var commandTimeout = 30;
            if (ConfigurationManager.AppSettings.AllKeys.Contains("UnitOfWorkCommandTimeout")) {
                int.TryParse(ConfigurationManager.AppSettings["UnitOfWorkCommandTimeout"], out commandTimeout);
            }
            ctx.CommandTimeout = commandTimeout < 30 ? 30 : commandTimeout; // always set to a minimum of 30s.
            Log.DebugFormat("TorveTecConnection command timeout set to {0}", ctx.CommandTimeout);
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder) {
            modelBuilder.Configurations.Add(new NotificationMap());
            modelBuilder.Configurations.Add(new NotificationPayloadMap());
        }
        #endregion Public Constructors
        #region Public Properties

        public IDbSet<Notification> Notifications {
            // Each set is created on first use and cached for the life of the context.
            get { return _notifications ?? (_notifications = Set<Notification>()); }
        }

        public IDbSet<NotificationPayload> NotificationPayloads {
            get { return _notificationPayloads ?? (_notificationPayloads = Set<NotificationPayload>()); }
        }

        #endregion Public Properties
        #region Public Methods

        public IDbSet<TEntity> CreateSet<TEntity>() where TEntity : class {
            return Set<TEntity>();
        }

        public void Attach<TEntity>(TEntity item) where TEntity : class {
            //attach and set as unchanged
            Entry<TEntity>(item).State = System.Data.Entity.EntityState.Unchanged;
        }

        /// <summary>
        /// Marking the entity Modified makes SaveChanges update all of its mapped columns, not only
        /// the ones that changed.
        /// </summary>
        public void SetModified<TEntity>(TEntity item) where TEntity : class {
            // this operation also attaches the entity
            Entry<TEntity>(item).State = System.Data.Entity.EntityState.Modified;
        }

        /// <summary>
        /// Copies the property values of current onto the entry for original, which is the instance
        /// that gets saved.
        /// </summary>
        public void ApplyCurrentValues<TEntity>(TEntity original, TEntity current) where TEntity : class {
            Entry<TEntity>(original).CurrentValues.SetValues(current);
        }
        public void Commit() {
            SaveChanges();
        }

        /// <summary>
        /// Commits changes and refreshes the updated objects.
        /// </summary>
        public void CommitAndRefreshChanges() {
            bool saveFailed;

            // Repeats SaveChanges until it succeeds. For each conflicting entry, a row deleted in
            // the database gets its entity detached. Otherwise the entry's original values are
            // reset to the database values, so the next attempt writes the local values over them.
            // Any exception other than DbUpdateConcurrencyException ends the loop by propagating.
            do {
                try {
                    saveFailed = false;
                    SaveChanges();
                } catch (DbUpdateConcurrencyException ex) {
                    saveFailed = true;

                    ex.Entries.ToList()
                              .ForEach(entry => {
                                  var databaseValues = entry.GetDatabaseValues();
                                  if (databaseValues == null) {
                                      entry.State = System.Data.Entity.EntityState.Detached;
                                  } else {
                                      entry.OriginalValues.SetValues(databaseValues);
                                  }
                              });
                }
            } while (saveFailed);
        }

        /// <summary>
        /// Sets every tracked entry to Unchanged, so a later Commit sends nothing for them; ToList
        /// takes a snapshot of the entries before their states change.
        /// </summary>
        public void RollbackChanges() {
            // revert all changes made to the context
            ChangeTracker.Entries().ToList()
                         .ForEach(entry => {
                             entry.State = System.Data.Entity.EntityState.Unchanged;
                         });
        }

        #endregion Public Methods

    }

}
