// Stand-in for SQL Server's client (System.Data.SqlClient), which cannot run here: only the members
// that DBServices calls, each handing the given SQL on to PostgreSQL through Npgsql.
using System;
using System.Data;
using Npgsql;

namespace System.Data.SqlClient
{
    public class SqlConnection
    {
        internal readonly NpgsqlConnection Connection;

        static SqlConnection()
        {
            // A stored-procedure command calls a PostgreSQL function (SELECT * FROM name(...)), not CALL.
            AppContext.SetSwitch("Npgsql.EnableStoredProcedureCompatMode", true);
        }

        public SqlConnection(string connectionString)
        {
            Connection = new NpgsqlConnection(connectionString);
        }

        public void Open() { Connection.Open(); }

        public void Close() { Connection.Close(); }
    }

    public class SqlCommand
    {
        internal readonly NpgsqlCommand Command;

        public SqlCommand(string commandText, SqlConnection connection)
        {
            Command = new NpgsqlCommand(commandText, connection.Connection);
        }

        public NpgsqlParameterCollection Parameters { get { return Command.Parameters; } }

        public CommandType CommandType
        {
            get { return Command.CommandType; }
            set { Command.CommandType = value; }
        }

        public int ExecuteNonQuery() { return Command.ExecuteNonQuery(); }
    }

    public class SqlDataAdapter
    {
        public SqlDataAdapter(SqlCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public SqlDataAdapter(string selectCommandText, SqlConnection connection)
            : this(new SqlCommand(selectCommandText, connection)) { }

        public SqlCommand SelectCommand { get; set; }

        public int Fill(DataTable dataTable)
        {
            return new NpgsqlDataAdapter(SelectCommand.Command).Fill(dataTable);
        }
    }
}
