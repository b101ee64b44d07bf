/*
 * Base class that adds update-or-insert helpers for SQL Server Compact tables and a checked setter
 * for the CALSAVO database path. Subclasses build a dictionary that maps "@"-prefixed parameter
 * names to values. They call DoTableUpdateInsert or DoTableInsert inside their own connection and
 * transaction, then release the connection with CloseConnection.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.SqlServerCe;
using System.Linq;
using TorveTec.Domain.DTO;
using log4net;
using TorveTec.Infrastructure.Storage.TorveTec.SqlCommand;

namespace TorveTec.Domain.Model
{
    /// <summary>
    /// Base for deployables that write into a local compact database whose path is set through
    /// SetRenrotecCALSAVOPath.
    /// </summary>
    public abstract class SQLDeployable : GenericDeployable
    {
        protected string RenrotecCALSAVOPath;
        /// <summary>
        /// Starts true and is cleared only when SetRenrotecCALSAVOPath accepts an existing file.
        /// </summary>
        protected bool internalSetCALSAVO = true;

        protected SQLDeployable()
        {
        }

        #region Methods

        /// <summary>Set the path to the calsavo file.</summary>
        /// <remarks>Overridden base to perform file existence check.</remarks>
        public override void SetRenrotecCALSAVOPath(string path)
        {
            // A path to a file that does not exist is ignored silently, which leaves the earlier
            // path and flag as they were.
            if (System.IO.File.Exists(path))
            {
                internalSetCALSAVO = false;
                RenrotecCALSAVOPath = path;
            }
        }

        #region SQL

        protected virtual void DoTableInsert(string tableName, Dictionary<string, string> parameters, SqlCeConnection connection, SqlCeTransaction trans)
        {
            const string INSERT_COMMAND = "INSERT {0} ({1}) VALUES ({2})";
            // Column names come from the keys with "@" removed. For example, keys @Id and @Name on
            // table T give "INSERT T (Id, Name) VALUES (@Id, @Name)".
            var paramPlaceholders = string.Join(", ", parameters.Keys.ToArray());
            var paramNames = paramPlaceholders.Replace("@", "");
            Command.ExecuteNonQuery(string.Format(INSERT_COMMAND, tableName, paramNames, paramPlaceholders), parameters, connection, trans);
        }

        protected virtual void DoTableUpdateInsert(string tableName, Dictionary<string, string> parameters, SqlCeConnection connection, SqlCeTransaction trans)
        {
            const string UPDATE_COMMAND = "UPDATE {0} SET {1} WHERE {2}";
            // The first key in the dictionary's enumeration is the row key used in WHERE, and the
            // rest become SET pairs. For @Id, @Name and @Price this yields "UPDATE T SET
            // Name=@Name, Price=@Price WHERE Id=@Id". An empty dictionary throws at keys[0].
            string[] keys = parameters.Keys.ToArray();

            var pList = new List<string>();
            for (int i = 1; i < parameters.Count; i++)
            {
                pList.Add(string.Format("{0}={1}", keys[i].Replace("@", ""), keys[i]));
            }

            // A result of 0, taken here as no row matching the key, falls back to inserting all
            // parameters, the key included.
            if (Command.ExecuteNonQuery(string.Format(UPDATE_COMMAND, tableName, String.Join(", ", pList.ToArray()), string.Format("{0}={1}", keys[0].Replace("@", ""), keys[0])), parameters, connection, trans) == 0)
            {
                DoTableInsert(tableName, parameters, connection, trans);
            }
        }

        #endregion

        protected void CloseConnection(SqlCeConnection connection)
        {
            // Accepts null. An open connection is closed first, and any non-null connection is
            // then disposed.
            if (connection != null)
            {
                if (connection.State == System.Data.ConnectionState.Open)
                {
                    connection.Close();
                }
                connection.Dispose();
            }
        }
        #endregion
    }
}
