// Stand-in for SQL Server Compact 4.0's updatable result sets (SqlCeResultSet, SqlCeUpdatableRecord) over one SQLite table.
namespace System.Data.SqlServerCe
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    [Flags]
    public enum ResultSetOptions
    {
        None = 0,
        Updatable = 1,
        Scrollable = 2,
        Sensitive = 4,
        Insensitive = 8,
    }

    public enum DbSeekOptions
    {
        FirstEqual = 0,
        LastEqual = 1,
        AfterEqual = 2,
        After = 3,
        BeforeEqual = 4,
        Before = 5,
    }

    /// <summary>
    /// The table's rows are all read into memory once, here in the constructor, and never reread,
    /// so rows that Insert writes never show up and Options such as Sensitive change nothing; SQL
    /// Server Compact's result set reads the table through a cursor instead.
    /// </summary>
    public sealed class SqlCeResultSet : IDisposable
    {
        private readonly SqlCeCommand command;
        private readonly string table;
        private readonly List<string> names = new List<string>();
        private readonly List<string> types = new List<string>();
        private readonly List<string> keyColumns = new List<string>();
        private readonly List<object[]> rows = new List<object[]>();
        private int position = -1;

        internal SqlCeResultSet(SqlCeCommand command, ResultSetOptions options)
        {
            this.command = command;
            Options = options;
            string select;
            if (command.CommandType == CommandType.TableDirect)
            {
                table = command.CommandText;
                select = "SELECT _rowid_, * FROM [" + table + "]";
            }
            else
            {
                var match = Regex.Match(command.CommandText, @"^\s*SELECT\s+\*\s+FROM\s+\[?(\w+)\]?", RegexOptions.IgnoreCase);
                if (!match.Success)
                    throw new SqlCeException("An updatable result set needs a SELECT * of one table.");
                table = match.Groups[1].Value;
                select = Regex.Replace(command.CommandText, @"^\s*SELECT\s+\*", "SELECT _rowid_, *", RegexOptions.IgnoreCase);
            }

            var pk = new SortedDictionary<long, string>();
            foreach (var column in Query("SELECT name, type, pk FROM pragma_table_info(@name)", table))
            {
                names.Add((string)column[0]);
                types.Add((string)column[1]);
                if ((long)column[2] > 0)
                    pk[(long)column[2]] = (string)column[0];
            }
            if (names.Count == 0)
                throw new SqlCeException(string.Format("The specified table does not exist. [ {0} ]", table));

            if (!string.IsNullOrEmpty(command.IndexName))
            {
                keyColumns.AddRange(Query("SELECT name FROM pragma_index_info(@name) ORDER BY seqno", command.IndexName).Select(c => (string)c[0]));
                // SQLite names the index of a PRIMARY KEY itself; the PK_ constraint name stands for it.
                if (keyColumns.Count == 0 && command.IndexName.StartsWith("PK_", StringComparison.OrdinalIgnoreCase))
                    keyColumns.AddRange(pk.Values);
                if (keyColumns.Count == 0)
                    throw new SqlCeException(string.Format("The specified index does not exist. [ {0} ]", command.IndexName));
            }

            using (var inner = command.CreateInnerCommand(select))
            using (var reader = new SqlCeDataReader(inner.ExecuteReader(), inner))
            {
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            }
        }

        public ResultSetOptions Options { get; private set; }

        public bool HasRows
        {
            get { return rows.Count > 0; }
        }

        public int FieldCount
        {
            get { return names.Count; }
        }

        public bool Read()
        {
            if (position < rows.Count)
                position++;
            return position < rows.Count;
        }

        public bool ReadFirst()
        {
            position = 0;
            return rows.Count > 0;
        }

        /// <summary>Places the result set just before the row whose index columns equal the keys; Read moves onto it.</summary>
        public bool Seek(DbSeekOptions dbSeekOptions, params object[] index)
        {
            if (keyColumns.Count == 0)
                throw new InvalidOperationException("Seek needs the command's IndexName.");
            var ordinals = keyColumns.Select(c => names.FindIndex(n => string.Equals(n, c, StringComparison.OrdinalIgnoreCase)) + 1).ToList();
            Func<object[], bool> equal = row => ordinals.Select((o, i) => Equals(row[o], SqlCeTypes.ToColumn(index[i], types[o - 1]))).All(e => e);
            int found;
            // Only FirstEqual and LastEqual are handled here, and the other four seek options
            // throw NotSupportedException, whereas SQL Server Compact accepts every DbSeekOptions
            // value.
            if (dbSeekOptions == DbSeekOptions.FirstEqual)
                found = rows.FindIndex(r => equal(r));
            else if (dbSeekOptions == DbSeekOptions.LastEqual)
                found = rows.FindLastIndex(r => equal(r));
            else
                throw new NotSupportedException(dbSeekOptions.ToString());
            if (found < 0)
                return false;
            position = found - 1;
            return true;
        }

        public object GetValue(int ordinal)
        {
            return CurrentRow()[ordinal + 1];
        }

        public void SetValue(int ordinal, object value)
        {
            CurrentRow()[ordinal + 1] = SqlCeTypes.ToColumn(value, types[ordinal]);
        }

        public void Update()
        {
            var row = CurrentRow();
            var sets = names.Select((n, i) => "[" + n + "] = @p" + i);
            using (var inner = command.CreateInnerCommand("UPDATE [" + table + "] SET " + string.Join(", ", sets) + " WHERE _rowid_ = @rowid"))
            {
                for (var i = 0; i < names.Count; i++)
                    inner.Parameters.AddWithValue("@p" + i, SqlCeTypes.ToSqlite(row[i + 1]));
                inner.Parameters.AddWithValue("@rowid", row[0]);
                Execute(inner);
            }
        }

        public SqlCeUpdatableRecord CreateRecord()
        {
            return new SqlCeUpdatableRecord(names, types);
        }

        public void Insert(SqlCeUpdatableRecord record)
        {
            var set = Enumerable.Range(0, names.Count).Where(record.IsSet).ToList();
            var text = "INSERT INTO [" + table + "] (" + string.Join(", ", set.Select(i => "[" + names[i] + "]")) + ") VALUES (" + string.Join(", ", set.Select(i => "@p" + i)) + ")";
            using (var inner = command.CreateInnerCommand(text))
            {
                foreach (var i in set)
                    inner.Parameters.AddWithValue("@p" + i, SqlCeTypes.ToSqlite(record.GetValue(i)));
                Execute(inner);
            }
        }

        /// <summary>
        /// Dispose does nothing because the rows are held in memory, whereas SQL Server Compact's
        /// result set releases its cursor when disposed.
        /// </summary>
        public void Dispose()
        {
        }

        private object[] CurrentRow()
        {
            if (position < 0 || position >= rows.Count)
                throw new InvalidOperationException("No data exists for the row/column.");
            return rows[position];
        }

        private List<object[]> Query(string text, string name)
        {
            var result = new List<object[]>();
            using (var inner = command.CreateInnerCommand(text))
            {
                inner.Parameters.Clear();
                inner.Parameters.AddWithValue("@name", name);
                using (var reader = inner.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        result.Add(row);
                    }
                }
            }
            return result;
        }

        private static void Execute(Microsoft.Data.Sqlite.SqliteCommand inner)
        {
            try
            {
                inner.ExecuteNonQuery();
            }
            catch (Microsoft.Data.Sqlite.SqliteException ex)
            {
                throw SqlCeException.From(ex);
            }
        }
    }

    public sealed class SqlCeUpdatableRecord : IDataRecord
    {
        private readonly List<string> names;
        private readonly List<string> types;
        private readonly object[] values;
        private readonly bool[] set;

        internal SqlCeUpdatableRecord(List<string> names, List<string> types)
        {
            this.names = names;
            this.types = types;
            values = Enumerable.Repeat((object)DBNull.Value, names.Count).ToArray();
            set = new bool[names.Count];
        }

        public int FieldCount
        {
            get { return names.Count; }
        }

        public object this[int i]
        {
            get { return GetValue(i); }
            set { SetValue(i, value); }
        }

        public object this[string name]
        {
            get { return GetValue(GetOrdinal(name)); }
            set { SetValue(GetOrdinal(name), value); }
        }

        internal bool IsSet(int ordinal)
        {
            return set[ordinal];
        }

        public void SetValue(int ordinal, object value)
        {
            values[ordinal] = SqlCeTypes.ToColumn(value, types[ordinal]);
            set[ordinal] = true;
        }

        public object GetValue(int i) { return values[i]; }
        public string GetName(int i) { return names[i]; }
        public string GetDataTypeName(int i) { return types[i]; }
        public Type GetFieldType(int i) { return SqlCeTypes.ClrType(types[i]) ?? typeof(object); }
        public int GetOrdinal(string name) { return names.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)); }
        public int GetValues(object[] target) { var n = Math.Min(target.Length, values.Length); Array.Copy(values, target, n); return n; }
        public bool IsDBNull(int i) { return values[i] == DBNull.Value; }
        public bool GetBoolean(int i) { return (bool)values[i]; }
        public byte GetByte(int i) { return Convert.ToByte(values[i]); }
        public char GetChar(int i) { return Convert.ToChar(values[i]); }
        public DateTime GetDateTime(int i) { return Convert.ToDateTime(values[i]); }
        public decimal GetDecimal(int i) { return Convert.ToDecimal(values[i]); }
        public double GetDouble(int i) { return Convert.ToDouble(values[i]); }
        public float GetFloat(int i) { return Convert.ToSingle(values[i]); }
        public Guid GetGuid(int i) { return (Guid)values[i]; }
        public short GetInt16(int i) { return Convert.ToInt16(values[i]); }
        public int GetInt32(int i) { return Convert.ToInt32(values[i]); }
        public long GetInt64(int i) { return Convert.ToInt64(values[i]); }
        public string GetString(int i) { return Convert.ToString(values[i]); }
        public IDataReader GetData(int i) { throw new NotSupportedException(); }

        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            var bytes = (byte[])values[i];
            if (buffer == null)
                return bytes.Length;
            var count = (int)Math.Min(length, bytes.Length - fieldOffset);
            Array.Copy(bytes, fieldOffset, buffer, bufferoffset, count);
            return count;
        }

        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            var chars = GetString(i).ToCharArray();
            if (buffer == null)
                return chars.Length;
            var count = (int)Math.Min(length, chars.Length - fieldoffset);
            Array.Copy(chars, fieldoffset, buffer, bufferoffset, count);
            return count;
        }
    }
}
