// Stand-in helper: the CLR type SQL Server Compact gives each declared column type, and conversions to it.
namespace System.Data.SqlServerCe
{
    using System.Globalization;
    using Microsoft.Data.Sqlite;

    internal static class SqlCeTypes
    {
        /// <summary>
        /// Null for a value of no declared type: an expression (Microsoft.Data.Sqlite then names the storage
        /// class, INTEGER or REAL), which the reader returns as SQL Server Compact would, an integer as int.
        /// </summary>
        public static Type ClrType(string declaredType)
        {
            if (string.IsNullOrEmpty(declaredType))
                return null;
            var type = declaredType.ToLowerInvariant();
            var paren = type.IndexOf('(');
            if (paren >= 0)
                type = type.Substring(0, paren);
            switch (type.Trim())
            {
                case "bigint":
                    return typeof(long);
                case "int":
                    return typeof(int);
                case "smallint":
                    return typeof(short);
                case "tinyint":
                    return typeof(byte);
                case "bit":
                    return typeof(bool);
                case "uniqueidentifier":
                    return typeof(Guid);
                case "datetime":
                case "date":
                    return typeof(DateTime);
                case "numeric":
                case "decimal":
                case "money":
                    return typeof(decimal);
                case "float":
                    return typeof(double);
                case "nvarchar":
                case "nchar":
                case "ntext":
                case "varchar":
                case "char":
                case "text":
                    return typeof(string);
                case "image":
                case "varbinary":
                case "binary":
                case "rowversion":
                case "timestamp":
                case "blob":
                    return typeof(byte[]);
                default:
                    return null;
            }
        }

        public static object Read(SqliteDataReader reader, int ordinal, Type type)
        {
            if (type == typeof(long)) return reader.GetInt64(ordinal);
            if (type == typeof(int)) return reader.GetInt32(ordinal);
            if (type == typeof(short)) return reader.GetInt16(ordinal);
            if (type == typeof(byte)) return reader.GetByte(ordinal);
            if (type == typeof(bool)) return reader.GetBoolean(ordinal);
            if (type == typeof(Guid)) return reader.GetGuid(ordinal);
            if (type == typeof(DateTime)) return reader.GetDateTime(ordinal);
            if (type == typeof(decimal)) return reader.GetDecimal(ordinal);
            if (type == typeof(double)) return reader.GetDouble(ordinal);
            if (type == typeof(float)) return reader.GetFloat(ordinal);
            if (type == typeof(string)) return reader.GetString(ordinal);
            return reader.GetFieldValue<byte[]>(ordinal);
        }

        /// <summary>
        /// The value bound to SQLite. A Guid is stored as its text in lower case, as Guid.ToString()
        /// writes it, so that SQL comparing a uniqueidentifier column with a quoted Guid finds it.
        /// </summary>
        public static object ToSqlite(object value)
        {
            if (value == null)
                return DBNull.Value;
            return value is Guid ? value.ToString() : value;
        }

        /// <summary>A value given for a column of the declared type, converted as SQL Server Compact converts it.</summary>
        public static object ToColumn(object value, string declaredType)
        {
            if (value == null || value == DBNull.Value)
                return DBNull.Value;
            var type = ClrType(declaredType);
            if (type == null || type.IsInstanceOfType(value))
                return value;
            var text = value as string;
            if (type == typeof(Guid))
                return text != null ? Guid.Parse(text) : new Guid((byte[])value);
            if (type == typeof(bool) && text != null)
            {
                int number;
                return int.TryParse(text, out number) ? number != 0 : bool.Parse(text);
            }
            if (type == typeof(byte[]))
                return text != null ? Convert.FromBase64String(text) : value;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
