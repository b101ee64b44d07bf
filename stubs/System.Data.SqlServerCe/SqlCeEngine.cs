// Stand-in for SQL Server Compact 4.0's SqlCeEngine: creates the (SQLite) database file.
namespace System.Data.SqlServerCe
{
    using System.IO;
    using Microsoft.Data.Sqlite;

    public sealed class SqlCeEngine : IDisposable
    {
        public SqlCeEngine()
        {
        }

        public SqlCeEngine(string connectionString)
        {
            LocalConnectionString = connectionString;
        }

        public string LocalConnectionString { get; set; }

        /// <summary>
        /// Only Data Source is read, so any password or encryption setting in the connection string
        /// is ignored, and the file created is an SQLite database.
        /// </summary>
        public void CreateDatabase()
        {
            var path = new SqlCeConnectionStringBuilder(LocalConnectionString).DataSource;
            if (File.Exists(path))
                throw new SqlCeException(string.Format("The database file already exists. [ Data Source = {0} ]", path));

            SqlCeConnection.EnsureProvider();
            var builder = new SqliteConnectionStringBuilder { DataSource = path, Mode = SqliteOpenMode.ReadWriteCreate, Pooling = false };
            using (var connection = new SqliteConnection(builder.ToString()))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // An empty SQLite file is only written once something is stored in it.
                    command.CommandText = "PRAGMA user_version = 1";
                    command.ExecuteNonQuery();
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
