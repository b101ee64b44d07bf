// Stand-in for Microsoft.Synchronization.Data.SqlServer.SqlSyncDescriptionBuilder (Sync Framework): describes a table from the database's catalog.
using System;
using System.Data.SqlClient;

namespace Microsoft.Synchronization.Data.SqlServer
{
    public static class SqlSyncDescriptionBuilder
    {
        private const string ColumnsSql =
            "SELECT c.COLUMN_NAME, c.DATA_TYPE, c.CHARACTER_MAXIMUM_LENGTH, c.NUMERIC_PRECISION, c.NUMERIC_SCALE, c.IS_NULLABLE, " +
            "CASE WHEN k.COLUMN_NAME IS NULL THEN 0 ELSE 1 END " +
            "FROM INFORMATION_SCHEMA.COLUMNS c LEFT JOIN (" +
            "SELECT ku.TABLE_SCHEMA, ku.TABLE_NAME, ku.COLUMN_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS tc " +
            "JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE ku ON tc.CONSTRAINT_NAME = ku.CONSTRAINT_NAME AND tc.TABLE_SCHEMA = ku.TABLE_SCHEMA " +
            "WHERE tc.CONSTRAINT_TYPE = 'PRIMARY KEY') k " +
            "ON k.TABLE_SCHEMA = c.TABLE_SCHEMA AND k.TABLE_NAME = c.TABLE_NAME AND k.COLUMN_NAME = c.COLUMN_NAME " +
            "WHERE c.TABLE_NAME = @table AND (@schema IS NULL OR c.TABLE_SCHEMA = @schema) ORDER BY c.ORDINAL_POSITION";

        /// <summary>
        /// tableName is "Table" or "schema.Table", brackets allowed. Throws when the table has no columns.
        /// </summary>
        public static DbSyncTableDescription GetDescriptionForTable(string tableName, SqlConnection connection)
        {
            string[] parts = tableName.Replace("[", string.Empty).Replace("]", string.Empty).Split('.');
            var description = new DbSyncTableDescription(tableName);
            SqlScope.Use(connection, () =>
            {
                using (var reader = SqlScope.Command(connection, ColumnsSql,
                    "@table", parts[parts.Length - 1], "@schema", parts.Length > 1 ? parts[parts.Length - 2] : null).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string type = reader.GetString(1);
                        if (!reader.IsDBNull(2))
                        {
                            int length = reader.GetInt32(2);
                            // In this stub the size or precision goes into the type string, such
                            // as nvarchar(50), nvarchar(max) for -1, or decimal(18,2). The real
                            // column description keeps Size, Precision and Scale as separate
                            // properties.
                            type += "(" + (length < 0 ? "max" : length.ToString()) + ")";
                        }
                        else if (type == "decimal" || type == "numeric")
                        {
                            type += "(" + reader.GetByte(3) + "," + reader.GetInt32(4) + ")";
                        }
                        description.Columns.Add(new DbSyncColumnDescription(reader.GetString(0), type)
                        {
                            IsNullable = reader.GetString(5) == "YES",
                            IsPrimaryKey = reader.GetInt32(6) == 1
                        });
                    }
                }
                return 0;
            });
            if (description.Columns.Count == 0)
            {
                throw new ArgumentException("The table '" + tableName + "' was not found in the database.", "tableName");
            }
            return description;
        }
    }
}
