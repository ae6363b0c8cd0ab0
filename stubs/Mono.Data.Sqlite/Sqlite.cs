// Stand-in for Mono.Data.Sqlite: a thin shim handing every call on to Microsoft.Data.Sqlite.
using System;
using MS = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public class SqliteException : Exception
    {
        /// <summary>
        /// This exception is built from the message alone, while Mono's SqliteException also
        /// carries the SQLite error code, which is lost here.
        /// </summary>
        public SqliteException(string message) : base(message) { }
    }

    public class SqliteConnection : IDisposable
    {
        internal readonly MS.SqliteConnection inner;
        internal MS.SqliteTransaction transaction;

        public SqliteConnection(string connectionString)
        {
            inner = new MS.SqliteConnection(Translate(connectionString));
        }

        // Mono's "URI=file:path" and "Data Source=path" both become "Data Source=path"; other keys
        // (Version=3 …) are Mono's own and dropped. No pooling, so Close releases the file.
        static string Translate(string connectionString)
        {
            string path = null;
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq < 0) continue;
                string key = part.Substring(0, eq).Trim().ToLowerInvariant();
                string value = part.Substring(eq + 1).Trim();
                if (key == "uri") path = value.StartsWith("file:") ? value.Substring(5) : value;
                else if (key == "data source") path = value;
            }
            return new MS.SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString();
        }

        public void Open() { Wrap(inner.Open); }
        public void Close() { inner.Close(); }
        public void Dispose() { inner.Dispose(); }
        public SqliteCommand CreateCommand() { return new SqliteCommand(inner.CreateCommand(), this); }

        public SqliteTransaction BeginTransaction()
        {
            transaction = inner.BeginTransaction();
            return new SqliteTransaction(transaction);
        }

        // Microsoft's errors surface as Mono's SqliteException.
        internal static T Wrap<T>(Func<T> call)
        {
            try { return call(); }
            catch (MS.SqliteException e) { throw new SqliteException(e.Message); }
        }

        internal static void Wrap(Action call)
        {
            Wrap(() => { call(); return 0; });
        }
    }

    public class SqliteTransaction : IDisposable
    {
        readonly MS.SqliteTransaction inner;

        internal SqliteTransaction(MS.SqliteTransaction inner) { this.inner = inner; }

        public void Commit() { SqliteConnection.Wrap(inner.Commit); }
        /// <summary>
        /// Unlike Commit, a failure here comes out as Microsoft's SqliteException, not Mono's.
        /// </summary>
        public void Rollback() { inner.Rollback(); }
        public void Dispose() { inner.Dispose(); }
    }

    public class SqliteParameterCollection
    {
        readonly MS.SqliteParameterCollection inner;

        internal SqliteParameterCollection(MS.SqliteParameterCollection inner) { this.inner = inner; }

        /// <summary>
        /// This returns nothing, while Mono's AddWithValue returns the added SqliteParameter.
        /// </summary>
        public void AddWithValue(string parameterName, object value) { inner.AddWithValue(parameterName, value); }
    }

    public class SqliteCommand : IDisposable
    {
        readonly MS.SqliteCommand inner;
        readonly SqliteConnection connection;
        SqliteDataReader openReader;
        bool disposed;

        internal SqliteCommand(MS.SqliteCommand inner, SqliteConnection connection)
        {
            this.inner = inner;
            this.connection = connection;
            Parameters = new SqliteParameterCollection(inner.Parameters);
        }

        public string CommandText
        {
            get { return inner.CommandText; }
            set { inner.CommandText = value; }
        }

        public SqliteParameterCollection Parameters { get; private set; }

        // Mono runs commands inside the connection's open transaction; Microsoft wants it named.
        T Run<T>(Func<T> call)
        {
            MS.SqliteTransaction t = connection.transaction;
            inner.Transaction = (t != null && t.Connection != null) ? t : null;
            return SqliteConnection.Wrap(call);
        }

        public SqliteDataReader ExecuteReader()
        {
            openReader = new SqliteDataReader(Run(inner.ExecuteReader), this);
            return openReader;
        }

        public int ExecuteNonQuery() { return Run(inner.ExecuteNonQuery); }
        public object ExecuteScalar() { return Run(inner.ExecuteScalar); }

        // Mono lets a reader outlive its disposed command (the game reads after `using` ends);
        // Microsoft's command would close it, so the real dispose waits for the reader.
        public void Dispose()
        {
            disposed = true;
            if (openReader == null) inner.Dispose();
        }

        internal void ReaderClosed()
        {
            openReader = null;
            if (disposed) inner.Dispose();
        }
    }

    public class SqliteDataReader : IDisposable
    {
        readonly MS.SqliteDataReader inner;
        SqliteCommand command;

        internal SqliteDataReader(MS.SqliteDataReader inner, SqliteCommand command)
        {
            this.inner = inner;
            this.command = command;
        }

        public bool Read() { return SqliteConnection.Wrap(inner.Read); }
        public int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public string GetString(int i) { return inner.GetString(i); }
        public int GetInt32(int i) { return inner.GetInt32(i); }

        public void Dispose()
        {
            inner.Dispose();
            if (command != null) command.ReaderClosed();
            command = null;
        }
    }
}
