// SQL Server stand-in: SQL Server cannot be had on this machine, so these classes take the place of the
// System.Data.SqlClient package with only the members that SQLQueries.cs calls. They hand the work to
// Microsoft.Data.Sqlite: the connection string's Server is the path of a SQLite file (see Wavebase.sql), and each
// query runs as written but for the three-part prefix "Wavebase.dbo.", which SQLite cannot parse.
using System;
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlConnection : IDisposable
    {
        internal SqliteConnection connection;

        public SqlConnection(string connectionString)
        {
            DbConnectionStringBuilder settings = new DbConnectionStringBuilder();
            settings.ConnectionString = connectionString;
            // The file opens read-only, so a query that writes fails here, while SqlClient itself
            // places no such limit.
            connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = settings["Server"].ToString(), Mode = SqliteOpenMode.ReadOnly }.ToString());
        }

        public void Open()
        {
            connection.Open();
        }

        public void Close()
        {
            connection.Close();
        }

        public void Dispose()
        {
            connection.Dispose();
        }
    }

    public class SqlCommand
    {
        private SqliteCommand command;

        public SqlCommand(string query, SqlConnection connection)
        {
            command = connection.connection.CreateCommand();
            command.CommandText = Regex.Replace(query, @"Wavebase\.dbo\.", "", RegexOptions.IgnoreCase);
        }

        public SqlDataReader ExecuteReader()
        {
            return new SqlDataReader(command.ExecuteReader());
        }
    }

    public class SqlDataReader
    {
        private SqliteDataReader reader;

        internal SqlDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public object this[string name]
        {
            get { return reader[name]; }
        }

        public bool Read()
        {
            return reader.Read();
        }

        public void Close()
        {
            reader.Close();
        }
    }
}
