// A stand-in for SQL Server's EF6 provider over PostgreSQL: SQL Server runs several readers on one
// connection (MultipleActiveResultSets), PostgreSQL one at a time. Results are therefore read whole
// and served from memory, so the connection is free for the next command at once.
namespace MelnoLio.Stubs.PgSql
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Linq;

    /// <summary>
    /// Every result set of a reader, read at once; the reader it was read from is closed.
    /// </summary>
    internal sealed class BufferedDataReader : DbDataReader
    {
        private sealed class ResultSet
        {
            internal string[] Names;
            internal Type[] Types;
            internal string[] TypeNames;
            internal readonly List<object[]> Rows = new List<object[]>();
        }

        private readonly List<ResultSet> sets = new List<ResultSet>();
        private readonly int recordsAffected;
        private int set;
        private int row = -1;
        private bool closed;

        /// <summary>
        /// Every row of every result set is read here. A query's whole result is held in memory at
        /// once, and an error raised while reading rows comes from this constructor rather than
        /// from a later Read, as it would with a provider's streaming reader.
        /// </summary>
        internal BufferedDataReader(DbDataReader reader)
        {
            using (reader)
            {
                do
                {
                    var s = new ResultSet();
                    int n = reader.FieldCount;
                    s.Names = Enumerable.Range(0, n).Select(reader.GetName).ToArray();
                    s.Types = Enumerable.Range(0, n).Select(reader.GetFieldType).ToArray();
                    s.TypeNames = Enumerable.Range(0, n).Select(reader.GetDataTypeName).ToArray();
                    while (reader.Read())
                    {
                        var values = new object[n];
                        reader.GetValues(values);
                        s.Rows.Add(values);
                    }
                    sets.Add(s);
                }
                while (reader.NextResult());
                recordsAffected = reader.RecordsAffected;
            }
        }

        private ResultSet Current
        {
            get { return sets[set]; }
        }

        private object[] Values
        {
            get { return Current.Rows[row]; }
        }

        public override int FieldCount
        {
            get { return Current.Names.Length; }
        }

        public override bool HasRows
        {
            get { return Current.Rows.Count > 0; }
        }

        public override bool IsClosed
        {
            get { return closed; }
        }

        public override int RecordsAffected
        {
            get { return recordsAffected; }
        }

        public override int Depth
        {
            get { return 0; }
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
            return ++row < Current.Rows.Count;
        }

        public override bool NextResult()
        {
            if (set + 1 >= sets.Count)
            {
                return false;
            }
            set++;
            row = -1;
            return true;
        }

        public override void Close()
        {
            // Close only sets the flag and the rows stay readable afterwards, whereas a provider's
            // reader such as SqlDataReader throws on Read after Close.
            closed = true;
        }

        public override string GetName(int ordinal)
        {
            return Current.Names[ordinal];
        }

        public override int GetOrdinal(string name)
        {
            int i = Array.IndexOf(Current.Names, name);
            if (i < 0)
            {
                i = Array.FindIndex(Current.Names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            }
            if (i < 0)
            {
                throw new IndexOutOfRangeException(name);
            }
            return i;
        }

        public override Type GetFieldType(int ordinal)
        {
            return Current.Types[ordinal];
        }

        public override string GetDataTypeName(int ordinal)
        {
            return Current.TypeNames[ordinal];
        }

        public override object GetValue(int ordinal)
        {
            return Values[ordinal];
        }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            Array.Copy(Values, values, n);
            return n;
        }

        public override bool IsDBNull(int ordinal)
        {
            return Values[ordinal] is DBNull;
        }

        public override bool GetBoolean(int ordinal) { return (bool)GetValue(ordinal); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
        public override DateTime GetDateTime(int ordinal) { return (DateTime)GetValue(ordinal); }
        public override decimal GetDecimal(int ordinal) { return (decimal)GetValue(ordinal); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
        public override Guid GetGuid(int ordinal) { return (Guid)GetValue(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
        public override string GetString(int ordinal) { return (string)GetValue(ordinal); }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            var data = (byte[])GetValue(ordinal);
            if (buffer == null)
            {
                return data.Length;
            }
            int n = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, n);
            return n;
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            var data = GetString(ordinal);
            if (buffer == null)
            {
                return data.Length;
            }
            int n = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            data.CopyTo((int)dataOffset, buffer, bufferOffset, n);
            return n;
        }

        public override IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this);
        }
    }
}
