// Stand-in for SQL Server Compact 4.0's SqlCeException: an engine error of the SQLite file behind SqlCeConnection.
namespace System.Data.SqlServerCe
{
    using System.Data.Common;

    [Serializable]
    public class SqlCeException : DbException
    {
        public SqlCeException(string message)
            : base(message)
        {
        }

        public SqlCeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public int NativeError
        {
            get { return HResult; }
        }

        /// <summary>SQLite's error, worded as SQL Server Compact words the same fault.</summary>
        internal static SqlCeException From(Microsoft.Data.Sqlite.SqliteException ex)
        {
            var message = ex.Message;
            var column = message.IndexOf("no such column: ", StringComparison.Ordinal);
            var table = message.IndexOf("no such table: ", StringComparison.Ordinal);
            if (column >= 0)
                message = string.Format("The column name is not valid. [ Column name = {0} ]", message.Substring(column + 16).TrimEnd('.', '\''));
            else if (table >= 0)
                message = string.Format("The specified table does not exist. [ {0} ]", message.Substring(table + 15).TrimEnd('.', '\''));
            return new SqlCeException(message, ex);
        }
    }
}
