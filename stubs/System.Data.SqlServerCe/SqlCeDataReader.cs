// Stand-in for SQL Server Compact 4.0's SqlCeDataReader: SQLite values returned as the column's SQL Server Compact type.
namespace System.Data.SqlServerCe
{
    using System.Collections;
    using System.Data.Common;
    using Microsoft.Data.Sqlite;

    public class SqlCeDataReader : DbDataReader
    {
        private readonly SqliteDataReader inner;
        private readonly SqliteCommand command;

        internal SqlCeDataReader(SqliteDataReader inner, SqliteCommand command)
        {
            this.inner = inner;
            this.command = command;
        }

        public override int Depth
        {
            get { return inner.Depth; }
        }

        public override int FieldCount
        {
            get { return inner.FieldCount; }
        }

        public override bool HasRows
        {
            get { return inner.HasRows; }
        }

        public override bool IsClosed
        {
            get { return inner.IsClosed; }
        }

        public override int RecordsAffected
        {
            get { return inner.RecordsAffected; }
        }

        public override object this[int ordinal]
        {
            get { return GetValue(ordinal); }
        }

        public override object this[string name]
        {
            get { return GetValue(GetOrdinal(name)); }
        }

        public override bool Read()
        {
            try
            {
                return inner.Read();
            }
            catch (SqliteException ex)
            {
                throw SqlCeException.From(ex);
            }
        }

        public override bool NextResult()
        {
            return inner.NextResult();
        }

        public override void Close()
        {
            inner.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
                command.Dispose();
            }
            base.Dispose(disposing);
        }

        public override string GetName(int ordinal)
        {
            return inner.GetName(ordinal);
        }

        public override int GetOrdinal(string name)
        {
            return inner.GetOrdinal(name);
        }

        public override string GetDataTypeName(int ordinal)
        {
            return inner.GetDataTypeName(ordinal);
        }

        public override Type GetFieldType(int ordinal)
        {
            return SqlCeTypes.ClrType(inner.GetDataTypeName(ordinal)) ?? inner.GetFieldType(ordinal);
        }

        public override object GetValue(int ordinal)
        {
            if (inner.IsDBNull(ordinal))
                return DBNull.Value;
            var type = SqlCeTypes.ClrType(inner.GetDataTypeName(ordinal));
            if (type == null)
            {
                // An expression such as COUNT(*) has no declared type; SQL Server Compact returns int.
                var value = inner.GetValue(ordinal);
                return value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue ? (object)(int)(long)value : value;
            }
            // If SQLite's stored value cannot be read as the column's declared type, the raw
            // SQLite value is returned, so the value's type can differ from GetFieldType; SQL
            // Server Compact enforces column types and has no such case.
            try
            {
                return SqlCeTypes.Read(inner, ordinal, type);
            }
            catch (FormatException)
            {
                return inner.GetValue(ordinal);
            }
            catch (InvalidCastException)
            {
                return inner.GetValue(ordinal);
            }
        }

        public override int GetValues(object[] values)
        {
            var count = Math.Min(values.Length, FieldCount);
            for (var i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        public override bool IsDBNull(int ordinal)
        {
            return inner.IsDBNull(ordinal);
        }

        public override bool GetBoolean(int ordinal)
        {
            return inner.GetBoolean(ordinal);
        }

        public override byte GetByte(int ordinal)
        {
            return inner.GetByte(ordinal);
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override char GetChar(int ordinal)
        {
            return inner.GetChar(ordinal);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override DateTime GetDateTime(int ordinal)
        {
            return inner.GetDateTime(ordinal);
        }

        public override decimal GetDecimal(int ordinal)
        {
            return inner.GetDecimal(ordinal);
        }

        public override double GetDouble(int ordinal)
        {
            return inner.GetDouble(ordinal);
        }

        public override float GetFloat(int ordinal)
        {
            return inner.GetFloat(ordinal);
        }

        public override Guid GetGuid(int ordinal)
        {
            return inner.GetGuid(ordinal);
        }

        public override short GetInt16(int ordinal)
        {
            return inner.GetInt16(ordinal);
        }

        public override int GetInt32(int ordinal)
        {
            return inner.GetInt32(ordinal);
        }

        public override long GetInt64(int ordinal)
        {
            return inner.GetInt64(ordinal);
        }

        public override string GetString(int ordinal)
        {
            return inner.GetString(ordinal);
        }

        public override IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this);
        }
    }
}
