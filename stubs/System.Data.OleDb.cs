// Stand-in for the System.Data.OleDb members that this project calls. Mono has no OLE DB provider
// and Linux no Jet engine, so each call is handed on to SQLite through Mono.Data.Sqlite.
// It is compiled into each library that uses OleDb; the compiler prefers these types over
// System.Data's (warning CS0436). As the Jet provider did, values bind by position (names are
// ignored) and integers come back as Int32 (Jet's Long).
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection
	{
		internal readonly SqliteConnection Inner;

		// The connection string is passed on as it is; SQLite reads its Data Source and skips Provider.
		public OleDbConnection(string connectionString)
		{
			Inner = new SqliteConnection(connectionString);
		}

		public void Open() { Inner.Open(); }

		public void Close() { Inner.Close(); }
	}

	public class OleDbParameter
	{
		internal readonly object Value;

		public OleDbParameter(string name, object value)
		{
			Value = value;
		}
	}

	public class OleDbParameterCollection
	{
		internal readonly List<OleDbParameter> Items = new List<OleDbParameter>();

		public OleDbParameter Add(OleDbParameter parameter)
		{
			Items.Add(parameter);
			return parameter;
		}

		public OleDbParameter AddWithValue(string name, object value)
		{
			return Add(new OleDbParameter(name, value));
		}
	}

	public class OleDbCommand
	{
		readonly string commandText;
		readonly OleDbConnection connection;
		readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

		public OleDbCommand(string SQL, OleDbConnection connection)
		{
			commandText = SQL;
			this.connection = connection;
		}

		public OleDbConnection Connection { get { return connection; } }

		public OleDbParameterCollection Parameters { get { return parameters; } }

		// Each ? takes the next value in the order the parameters were added.
		SqliteCommand Prepare()
		{
			SqliteCommand command = new SqliteCommand(commandText, connection.Inner);
			foreach (OleDbParameter p in parameters.Items)
				command.Parameters.Add(new SqliteParameter { Value = p.Value });
			return command;
		}

		public OleDbDataReader ExecuteReader(CommandBehavior behavior)
		{
			return new OleDbDataReader(Prepare().ExecuteReader(behavior));
		}

		public object ExecuteScalar()
		{
			return OleDbDataReader.AsJet(Prepare().ExecuteScalar());
		}

		public int ExecuteNonQuery()
		{
			return Prepare().ExecuteNonQuery();
		}
	}

	public class OleDbDataReader
	{
		readonly SqliteDataReader inner;

		internal OleDbDataReader(SqliteDataReader inner)
		{
			this.inner = inner;
		}

		internal static object AsJet(object value)
		{
			return value is long ? (object)(int)(long)value : value;
		}

		public bool Read() { return inner.Read(); }

		public object this[string name] { get { return AsJet(inner[name]); } }

		public void Close() { inner.Close(); }

		// Only the ColumnName and DataType columns that the callers read.
		public DataTable GetSchemaTable()
		{
			DataTable schema = new DataTable();
			schema.Columns.Add("ColumnName", typeof(string));
			schema.Columns.Add("DataType", typeof(Type));
			for (int i = 0; i < inner.FieldCount; i++)
			{
				Type type = inner.GetFieldType(i);
				schema.Rows.Add(inner.GetName(i), type == typeof(long) ? typeof(int) : type);
			}
			return schema;
		}
	}
}
