using System.Data.Common;
using System.Data.Entity;
using Renrotec.DAL.Connection;


namespace Renrotec.DAL.EntityFramework
{
    /// <summary>
    /// Entity Framework context for the local SQL Server store. Each instance opens its own
    /// connection from the local database parameters.
    /// </summary>
    public class RenrotecDataEntities : DbContext
    {
        static RenrotecDataEntities()
        {
            // Passing null disables database initialization, so Entity Framework never creates or
            // migrates the schema. The tables must already match these entities.
            Database.SetInitializer<RenrotecDataEntities>(null);
        }

        /// <summary>
        /// The true argument gives the context ownership of the connection, so the connection is
        /// disposed together with the context.
        /// </summary>
        public RenrotecDataEntities()
            : base(CreateConnection(), true)
        {
        }

        /// <summary>
        /// Works on the caller's connection, which the caller keeps: disposing the context leaves
        /// it open or closed as it was.
        /// </summary>
        public RenrotecDataEntities(DbConnection connection)
            : base(connection, false)
        {
        }

        private static DbConnection CreateConnection()
        {
            var connection = DbProviderFactories.GetFactory(LocalDatabaseParameters.Instance.Provider).CreateConnection();
            connection.ConnectionString = LocalDatabaseParameters.Instance.ConnectionString;
            return connection;
        }

        /// <summary>
        /// The local store is SQL Server, whose binary and text columns take any length; Entity
        /// Framework caps them at 4000 on the SQL Server Compact provider that stands in for it.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Conventions.Remove<System.Data.Entity.ModelConfiguration.Conventions.SqlCePropertyMaxLengthConvention>();
        }

        #region Tables

        public virtual DbSet<Cashout> Cashouts { get; set; }
        public virtual DbSet<DailyPaidOut> DailyPaidOuts { get; set; }
        public virtual DbSet<DailySession> DailySessions { get; set; }
        public virtual DbSet<DeviceLocation> DeviceLocations { get; set; }
        public virtual DbSet<LocationLayout> LocationLayouts { get; set; }
        public virtual DbSet<Layout> Layouts { get; set; }
        public virtual DbSet<LocationUser> LocationUsers { get; set; }
        public virtual DbSet<Punch> Punches { get; set; }
        public virtual DbSet<SiteTransaction> SiteTransactions { get; set; }
        public virtual DbSet<TimeCardSession> TimeCardSessions { get; set; }
        public virtual DbSet<ProviderMenuItem> ProviderMenuItems { get; set; }

        #endregion
    }
}
