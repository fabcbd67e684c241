using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;

namespace BelleRio.Data
{
	public class Tools
	{
	
		// Execute a SQL search statement. Return an open datareader
		public static OleDbDataReader ExecuteSQLReader(string SQL)
		{
			OleDbCommand myCommand;
			
			// Set up command object
			myCommand = PrepareSQLQuery(SQL);
			
			// Open connection
			myCommand.Connection.Open();
			
			// Return datareader
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}
		
		// Executes a SQL statement and returns the value of the first column of the resultset (or null for no results)
		public static object ExecuteSQLScalar(string SQL)
		{
			OleDbCommand myCommand;
			object ret;
			
			// Set up command object
			myCommand = PrepareSQLQuery(SQL);
			
			// Open connection
			myCommand.Connection.Open();

			try
			{
				// Execute scalar
				ret = myCommand.ExecuteScalar();
			}
			finally
			{
				// Close connection, also when the statement fails
				myCommand.Connection.Close();
			}
			
			// Return value
			return ret;
		}
		
		// Executes a parameterized SQL statement and returns the value of the first column of the resultset (or null for no results)
		public static object ExecuteSQLScalar(string SQL, params object[] values)
		{
			OleDbCommand myCommand;
			object ret;
			
			// Set up command object
			myCommand = PrepareSQLQuery(SQL, values);
			
			// Open connection
			myCommand.Connection.Open();

			try
			{
				// Execute scalar
				ret = myCommand.ExecuteScalar();
			}
			finally
			{
				// Close connection, also when the statement fails
				myCommand.Connection.Close();
			}
			
			// Return value
			return ret;
		}
		
		// Executes a SQL statement that does not return any value or rows from the db
		public static void ExecuteSQLNonQuery(string SQL)
		{
			OleDbCommand myCommand;
			
			// Set up command object
			myCommand = PrepareSQLQuery(SQL);
			
			// Open connection
			myCommand.Connection.Open();

			try
			{
				// Execute target
				myCommand.ExecuteNonQuery();
			}
			finally
			{
				// Close connection, also when the statement fails
				myCommand.Connection.Close();
			}
		}
		
		// Executes a parameterized SQL statement that does not return any value or rows from the db
		public static void ExecuteSQLNonQuery(string SQL, params object[] values)
		{
			OleDbCommand myCommand;
			
			// Set up command object
			myCommand = PrepareSQLQuery(SQL, values);
			
			// Open connection
			myCommand.Connection.Open();

			try
			{
				// Execute target
				myCommand.ExecuteNonQuery();
			}
			finally
			{
				// Close connection, also when the statement fails
				myCommand.Connection.Close();
			}
		}
		
		// Prepares query
		private static OleDbCommand PrepareSQLQuery(string SQL, params object[] values)
		{
			OleDbConnection myConnection;
			OleDbCommand myCommand;

			// Set up objects
			myConnection = new OleDbConnection(ConfigurationSettings.AppSettings["Connectionstring"]);
			myCommand = new OleDbCommand(SQL, myConnection);
			
			// Bind positional parameters
			if (values != null)
				foreach (object value in values)
					myCommand.Parameters.AddWithValue("?", value ?? DBNull.Value);
			
			// return
			return myCommand;
		}
		
		// Executes a SQL query and returns an in-memory copy of the returned data
		public static DataTable ExecuteSQLDataTable(string SQL)
		{
			// Vars
			OleDbCommand myCommand;
			OleDbDataReader myReader;
			DataTable schemaTable;
			DataTable tmp = new DataTable();
			DataColumn trgColumn;
			DataRow trgRow;
			
			// Prepare SQL Query
			myCommand = PrepareSQLQuery(SQL);
			
			// Open connection
			myCommand.Connection.Open();
			
			// Execute
			myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			
			// Get the table schema, it holds information on datatypes
			schemaTable = myReader.GetSchemaTable();

			// Create the target schema
			foreach (DataRow targetRow in schemaTable.Rows) {
				trgColumn = new DataColumn((string)targetRow["ColumnName"], (Type)targetRow["DataType"]);
				tmp.Columns.Add(trgColumn);
			}

			// Now really get the disconnected records that are returned by the resultset. In orher words convert the resultset to a DataTable
			while (myReader.Read())
			{
				trgRow = tmp.NewRow();
				// Read each column
				foreach (DataColumn targetColumn in tmp.Columns) {
					// Values are looked up by the caption, which defaults to the column name taken
					// from the schema; duplicate column names in the query would make adding the
					// column fail above.
					trgRow[targetColumn] = myReader[targetColumn.Caption];
				}
				// Add completed record to the rowcollection
				tmp.Rows.Add(trgRow);
				
			}
			
			// Close reader and connection
			myReader.Close();
			
			// Return the datatable
			return tmp;

		}
		
	}
}
