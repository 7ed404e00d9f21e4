// Stand-in for System.Data.OleDb and the Jet provider, which Mono does not implement and which are not here:
// the connection's data source names a SQL script beside the program, loaded into an in-memory SQLite
// database, and the commands run on it as written. Compiled into the program, it takes the place of
// System.Data's types of the same names.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection
	{
		internal SqliteConnection Sqlite = new SqliteConnection("Data Source=:memory:");

		/// <summary>
		/// Opens at construction, unlike System.Data.OleDb, which waits for Open or Fill.
		/// </summary>
		public OleDbConnection(string connectionString)
		{
			DbConnectionStringBuilder settings = new DbConnectionStringBuilder { ConnectionString = connectionString };
			Sqlite.Open();
			new SqliteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)settings["data source"])), Sqlite).ExecuteNonQuery();
		}
	}

	public class OleDbCommand
	{
		internal SqliteCommand Sqlite;

		public OleDbCommand(string sql, OleDbConnection connection)
		{
			Sqlite = new SqliteCommand(sql, connection.Sqlite);
		}
	}

	public class OleDbDataAdapter : DbDataAdapter
	{
		public OleDbDataAdapter(string sql, OleDbConnection connection)
		{
			SelectCommand = new OleDbCommand(sql, connection);
		}

		public new OleDbCommand SelectCommand
		{
			set { base.SelectCommand = value.Sqlite; }
		}
	}
}
