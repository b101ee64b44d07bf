// Stand-in for SQL Server Compact 4.0's ADO.NET provider factory (invariant name System.Data.SqlServerCe.4.0).
namespace System.Data.SqlServerCe
{
    using System.Data.Common;
    using System.Data.Entity.Core.Common;

    /// <summary>
    /// CreateCommandBuilder is not overridden and so gives null. SQL Server Compact's factory
    /// returns a command builder.
    /// </summary>
    public sealed class SqlCeProviderFactory : DbProviderFactory, IServiceProvider
    {
        public const string InvariantName = "System.Data.SqlServerCe.4.0";

        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

        public override DbCommand CreateCommand()
        {
            return new SqlCeCommand();
        }

        public override DbConnection CreateConnection()
        {
            return new SqlCeConnection();
        }

        public override DbConnectionStringBuilder CreateConnectionStringBuilder()
        {
            return new SqlCeConnectionStringBuilder();
        }

        public override DbDataAdapter CreateDataAdapter()
        {
            return new SqlCeDataAdapter();
        }

        public override DbParameter CreateParameter()
        {
            return new SqlCeParameter();
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(DbProviderServices) ? SqlCeProviderServices.Instance : null;
        }
    }
}
