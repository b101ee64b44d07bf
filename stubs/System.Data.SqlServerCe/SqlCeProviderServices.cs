// Stand-in for the Entity Framework 6 provider of SQL Server Compact: the manifest and the SQL come from
// System.Data.SQLite.EF6's provider services (managed code only); the commands run as SqlCeCommand.
namespace System.Data.SqlServerCe
{
    using System.Data.Common;
    using System.Data.Entity.Core.Common;
    using System.Data.Entity.Core.Common.CommandTrees;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Data.SQLite.EF6;
    using System.IO;

    public sealed class SqlCeProviderServices : DbProviderServices
    {
        private static readonly SqlCeProviderServices instance = new SqlCeProviderServices();

        private static readonly DbProviderServices Sqlite =
            (DbProviderServices)((IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));

        public static SqlCeProviderServices Instance
        {
            get { return instance; }
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var prototype = Sqlite.CreateCommandDefinition(((SqlCeProviderManifest)providerManifest).Sqlite, commandTree).CreateCommand();
            var command = new SqlCeCommand(prototype.CommandText) { CommandType = prototype.CommandType };
            foreach (DbParameter parameter in prototype.Parameters)
            {
                command.Parameters.Add(new SqlCeParameter
                                           {
                                               ParameterName = parameter.ParameterName,
                                               DbType = parameter.DbType,
                                               Direction = parameter.Direction,
                                               IsNullable = parameter.IsNullable,
                                               Size = parameter.Size,
                                               Value = parameter.Value,
                                           });
            }
            return CreateCommandDefinition(command);
        }

        /// <summary>SQL Server Compact has the one version, so every database shares one model per context.</summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "4.0";
        }

        /// <summary>A SQL Server Compact database exists when its file does.</summary>
        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            return File.Exists(((SqlCeConnection)connection).DataSource);
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new SqlCeProviderManifest(Sqlite.GetProviderManifest(string.Empty));
        }
    }
}
