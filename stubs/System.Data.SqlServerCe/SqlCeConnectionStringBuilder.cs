// Stand-in for SQL Server Compact 4.0's SqlCeConnectionStringBuilder.
namespace System.Data.SqlServerCe
{
    using System.Data.Common;

    public sealed class SqlCeConnectionStringBuilder : DbConnectionStringBuilder
    {
        public SqlCeConnectionStringBuilder()
        {
        }

        public SqlCeConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string DataSource
        {
            get { return GetString("Data Source") ?? GetString("DataSource") ?? string.Empty; }
            set
            {
                Remove("DataSource");
                this["Data Source"] = value;
            }
        }

        public int DefaultLockTimeout
        {
            get
            {
                int timeout;
                return int.TryParse(GetString("default lock timeout"), out timeout) ? timeout : 0;
            }
            set { this["default lock timeout"] = value; }
        }

        private string GetString(string keyword)
        {
            object value;
            return TryGetValue(keyword, out value) && value != null ? value.ToString().Trim() : null;
        }
    }
}
