// Stand-in for Mono.Data.Sqlite (the SQLite ADO.NET provider that ships with the engine's Mono).
// It hands every call on to Microsoft.Data.Sqlite, accepts Mono's "URI=file:<path>" connection
// string, and reports SQLite errors as Mono.Data.Sqlite.SqliteException, which the game catches.
using System;
using System.Data;
using System.Data.Common;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public class SqliteException : DbException
    {
        public SqliteException(string message) : base(message)
        {
        }

        internal SqliteException(string message, int errorCode, Exception inner) : base(message, inner)
        {
            HResult = errorCode;
        }

        // Runs a call on the underlying provider and reports its SQLite errors as this type.
        internal static T Translate<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (Ms.SqliteException e)
            {
                throw new SqliteException(e.Message, e.SqliteErrorCode, e);
            }
        }

        internal static void Translate(Action call)
        {
            Translate<bool>(() => { call(); return true; });
        }
    }

    public class SqliteConnection : IDbConnection
    {
        private readonly Ms.SqliteConnection connection_;

        public SqliteConnection(string connectionString)
        {
            connection_ = new Ms.SqliteConnection(Translate(connectionString));
        }

        // Mono names the file with "URI=file:<path>"; Microsoft.Data.Sqlite with "Data Source=<path>".
        private static string Translate(string connectionString)
        {
            var builder = new Ms.SqliteConnectionStringBuilder();
            foreach (string part in (connectionString ?? "").Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq < 0)
                {
                    continue;
                }
                string key = part.Substring(0, eq).Trim();
                string value = part.Substring(eq + 1).Trim();
                if (key.Equals("URI", StringComparison.OrdinalIgnoreCase))
                {
                    builder.DataSource = value.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? value.Substring(5) : value;
                }
                else if (key.Equals("Data Source", StringComparison.OrdinalIgnoreCase) || key.Equals("DataSource", StringComparison.OrdinalIgnoreCase))
                {
                    builder.DataSource = value;
                }
            }
            return builder.ToString();
        }

        public string ConnectionString
        {
            get { return connection_.ConnectionString; }
            set { connection_.ConnectionString = Translate(value); }
        }

        public int ConnectionTimeout { get { return connection_.ConnectionTimeout; } }

        public string Database { get { return connection_.Database; } }

        public ConnectionState State { get { return connection_.State; } }

        public void Open()
        {
            SqliteException.Translate(() => connection_.Open());
        }

        public void Close()
        {
            connection_.Close();
        }

        public IDbCommand CreateCommand()
        {
            return new SqliteCommand(connection_.CreateCommand());
        }

        public IDbTransaction BeginTransaction()
        {
            return SqliteException.Translate<IDbTransaction>(() => connection_.BeginTransaction());
        }

        public IDbTransaction BeginTransaction(IsolationLevel il)
        {
            return SqliteException.Translate<IDbTransaction>(() => connection_.BeginTransaction(il));
        }

        public void ChangeDatabase(string databaseName)
        {
            SqliteException.Translate(() => connection_.ChangeDatabase(databaseName));
        }

        public void Dispose()
        {
            connection_.Dispose();
        }
    }

    public class SqliteCommand : IDbCommand
    {
        private readonly Ms.SqliteCommand command_;

        internal SqliteCommand(Ms.SqliteCommand command)
        {
            command_ = command;
        }

        public string CommandText
        {
            get { return command_.CommandText; }
            set { command_.CommandText = value; }
        }

        public int CommandTimeout
        {
            get { return command_.CommandTimeout; }
            set { command_.CommandTimeout = value; }
        }

        public CommandType CommandType
        {
            get { return command_.CommandType; }
            set { command_.CommandType = value; }
        }

        /// <summary>
        /// Unlike Mono.Data.Sqlite, the getter returns the Microsoft.Data.Sqlite connection, not
        /// this namespace's SqliteConnection. Assigning this namespace's SqliteConnection through
        /// the setter fails with a cast error, because the inner command accepts only its own
        /// connection type.
        /// </summary>
        public IDbConnection Connection
        {
            get { return ((IDbCommand)command_).Connection; }
            set { ((IDbCommand)command_).Connection = value; }
        }

        /// <summary>
        /// The collection here, and the parameter returned by CreateParameter below, are
        /// Microsoft.Data.Sqlite types. In Mono they are Mono.Data.Sqlite ones.
        /// </summary>
        public IDataParameterCollection Parameters { get { return command_.Parameters; } }

        public IDbTransaction Transaction
        {
            get { return command_.Transaction; }
            set { ((IDbCommand)command_).Transaction = value; }
        }

        public UpdateRowSource UpdatedRowSource
        {
            get { return command_.UpdatedRowSource; }
            set { command_.UpdatedRowSource = value; }
        }

        public void Cancel()
        {
            command_.Cancel();
        }

        public IDbDataParameter CreateParameter()
        {
            return command_.CreateParameter();
        }

        public int ExecuteNonQuery()
        {
            return SqliteException.Translate(() => command_.ExecuteNonQuery());
        }

        public IDataReader ExecuteReader()
        {
            return new SqliteDataReader(SqliteException.Translate(() => command_.ExecuteReader()));
        }

        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            return new SqliteDataReader(SqliteException.Translate(() => command_.ExecuteReader(behavior)));
        }

        public object ExecuteScalar()
        {
            return SqliteException.Translate(() => command_.ExecuteScalar());
        }

        public void Prepare()
        {
            SqliteException.Translate(() => command_.Prepare());
        }

        public void Dispose()
        {
            command_.Dispose();
        }
    }

    public class SqliteDataReader : IDataReader
    {
        private readonly Ms.SqliteDataReader reader_;

        internal SqliteDataReader(Ms.SqliteDataReader reader)
        {
            reader_ = reader;
        }

        public int Depth { get { return reader_.Depth; } }
        public bool IsClosed { get { return reader_.IsClosed; } }
        public int RecordsAffected { get { return reader_.RecordsAffected; } }
        public int FieldCount { get { return reader_.FieldCount; } }
        public object this[int i] { get { return reader_[i]; } }
        public object this[string name] { get { return reader_[name]; } }

        public bool Read()
        {
            return SqliteException.Translate(() => reader_.Read());
        }

        public bool NextResult()
        {
            return SqliteException.Translate(() => reader_.NextResult());
        }

        public void Close()
        {
            reader_.Close();
        }

        public void Dispose()
        {
            reader_.Dispose();
        }

        public DataTable GetSchemaTable() { return reader_.GetSchemaTable(); }
        public bool GetBoolean(int i) { return reader_.GetBoolean(i); }
        public byte GetByte(int i) { return reader_.GetByte(i); }
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) { return reader_.GetBytes(i, fieldOffset, buffer, bufferoffset, length); }
        public char GetChar(int i) { return reader_.GetChar(i); }
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) { return reader_.GetChars(i, fieldoffset, buffer, bufferoffset, length); }
        public IDataReader GetData(int i) { return ((IDataRecord)reader_).GetData(i); }
        public string GetDataTypeName(int i) { return reader_.GetDataTypeName(i); }
        public DateTime GetDateTime(int i) { return reader_.GetDateTime(i); }
        public decimal GetDecimal(int i) { return reader_.GetDecimal(i); }
        public double GetDouble(int i) { return reader_.GetDouble(i); }
        public Type GetFieldType(int i) { return reader_.GetFieldType(i); }
        public float GetFloat(int i) { return reader_.GetFloat(i); }
        public Guid GetGuid(int i) { return reader_.GetGuid(i); }
        public short GetInt16(int i) { return reader_.GetInt16(i); }
        public int GetInt32(int i) { return reader_.GetInt32(i); }
        public long GetInt64(int i) { return reader_.GetInt64(i); }
        public string GetName(int i) { return reader_.GetName(i); }
        public int GetOrdinal(string name) { return reader_.GetOrdinal(name); }
        public string GetString(int i) { return reader_.GetString(i); }
        public object GetValue(int i) { return reader_.GetValue(i); }
        public int GetValues(object[] values) { return reader_.GetValues(values); }
        public bool IsDBNull(int i) { return i >= reader_.FieldCount || reader_.IsDBNull(i); }
    }
}
