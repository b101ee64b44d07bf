// Stand-in for the scope and table descriptions of Microsoft.Synchronization.Data (Sync Framework).
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.Synchronization.Data
{
    public enum DbSyncCreationOption
    {
        Skip = 0,
        Create = 1,
        CreateOrUseExisting = 2
    }

    public class DbSyncScopeDescription
    {
        public DbSyncScopeDescription(string scopeName)
        {
            ScopeName = scopeName;
            Tables = new Collection<DbSyncTableDescription>();
        }

        public string ScopeName { get; set; }

        public Collection<DbSyncTableDescription> Tables { get; private set; }
    }

    public class DbSyncTableDescription
    {
        public DbSyncTableDescription(string tableName)
        {
            LocalName = tableName;
            GlobalName = tableName;
            Columns = new Collection<DbSyncColumnDescription>();
        }

        public string LocalName { get; set; }

        public string GlobalName { get; set; }

        public Collection<DbSyncColumnDescription> Columns { get; private set; }

        public string[] PkColumnNames
        {
            get { return Columns.Where(c => c.IsPrimaryKey).Select(c => c.UnquotedName).ToArray(); }
        }
    }

    public class DbSyncColumnDescription
    {
        public DbSyncColumnDescription(string name, string type)
        {
            UnquotedName = name;
            Type = type;
        }

        public string UnquotedName { get; set; }

        /// <summary>
        /// The SQL type with its size, e.g. nvarchar(50), decimal(18,2).
        /// </summary>
        public string Type { get; set; }

        public bool IsPrimaryKey { get; set; }

        public bool IsNullable { get; set; }
    }
}
