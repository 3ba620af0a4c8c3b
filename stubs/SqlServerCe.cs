// Stand-in for System.Data.SqlServerCe (SQL Server Compact): the classes BarcodeMapper calls,
// handing on to SQLite through Mono.Data.Sqlite, so a mapping database is an SQLite file.
using System;
using System.Collections;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : IDisposable
    {
        private string connectionString;
        internal SqliteConnection sqlite;

        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        public ConnectionState State
        {
            get { return sqlite == null ? ConnectionState.Closed : sqlite.State; }
        }

        /// <summary>
        /// Like SQL Server Compact, opens only a database file that is there.
        /// </summary>
        public void Open()
        {
            sqlite = new SqliteConnection(connectionString + ";FailIfMissing=True");
            try
            {
                sqlite.Open();
            }
            catch (SqliteException ex)
            {
                throw new SqlCeException(ex.Message);
            }
        }

        public void Close()
        {
            if (sqlite != null)
            {
                sqlite.Close();
            }
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class SqlCeCommand
    {
        private SqliteCommand sqlite;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            // The SQLite connection is taken when the command is built, so the connection must
            // already be open; a real SqlCeCommand uses its connection as it is when the command
            // runs.
            sqlite = new SqliteCommand(commandText, connection.sqlite);
        }

        public SqlCeParameterCollection Parameters
        {
            get { return new SqlCeParameterCollection(sqlite); }
        }

        public SqlCeDataReader ExecuteReader()
        {
            try
            {
                return new SqlCeDataReader(sqlite.ExecuteReader());
            }
            catch (SqliteException ex)
            {
                throw new SqlCeException(ex.Message);
            }
        }
    }

    public class SqlCeParameterCollection
    {
        private SqliteCommand command;

        internal SqlCeParameterCollection(SqliteCommand command)
        {
            this.command = command;
        }

        public void AddWithValue(string parameterName, object value)
        {
            command.Parameters.AddWithValue(parameterName, value);
        }
    }

    public class SqlCeDataReader
    {
        private SqliteDataReader sqlite;

        internal SqlCeDataReader(SqliteDataReader reader)
        {
            sqlite = reader;
        }

        public object this[string name]
        {
            get { return sqlite[name]; }
        }

        public bool IsClosed
        {
            get { return sqlite.IsClosed; }
        }

        public bool Read()
        {
            return sqlite.Read();
        }

        public void Close()
        {
            sqlite.Close();
        }
    }

    public class SqlCeException : Exception
    {
        private SqlCeErrorCollection errors = new SqlCeErrorCollection();

        public SqlCeException(string message) : base(message)
        {
            // Errors always holds one SqlCeError with this message; the real exception lists the
            // engine's errors.
            errors.Add(new SqlCeError(message));
        }

        public SqlCeErrorCollection Errors
        {
            get { return errors; }
        }
    }

    public class SqlCeErrorCollection : CollectionBase
    {
        internal void Add(SqlCeError error)
        {
            List.Add(error);
        }
    }

    public class SqlCeError
    {
        private string message;

        internal SqlCeError(string message)
        {
            this.message = message;
        }

        public string Message
        {
            get { return message; }
        }
    }
}
