using System;
using System.Data;
using System.Data.OleDb;
using System.Configuration;
namespace BelleRio.Data{
	
	/// <summary>
	/// collections d'outils permettant un accés rapide aux bases de données sans devoir se prendre la tête avec les connexion , OleDBCommand ,etc...
	/// </summary>
	public class Tools{
		#region Private methods
		/// <summary>
		/// Create an Handle for a SQL Query used to query database
		/// </summary>
		private static OleDbCommand PrepareSQLQuery(string SQL)
		{
			// Each call opens its own connection from the "Connectionstring" app setting. Nothing
			// is pooled or shared here beyond what OLE DB itself does.
			OleDbConnection dbConnection = new OleDbConnection(ConfigurationSettings.AppSettings["Connectionstring"]);
			OleDbCommand myCommand = new OleDbCommand(SQL, dbConnection);
			return myCommand;
		}

		/// <summary>
		/// Create an Handle for a parameterized SQL Query used to query database
		/// </summary>
		private static OleDbCommand PrepareSQLQuery(string SQL, OleDbParameter[] parameters)
		{
			OleDbCommand myCommand = PrepareSQLQuery(SQL);
			// OLE DB binds parameters by position to each ? in the SQL, so the array order must
			// match the placeholders. The names are ignored. A null array adds none.
			if(parameters!=null)
				foreach (OleDbParameter p in parameters)
					myCommand.Parameters.Add(p);
			return myCommand;
		}
		#endregion

		#region Public methods
		
		/// <summary>
		/// Execute the specified SQL Query and return a DataReader
		/// </summary>
		/// <param name="SQL">SQL Query to execute</param>
		/// <returns>IDataReader object.</returns>
		public static OleDbDataReader ExecuteSQLReader(string SQL)
		{			
			OleDbCommand myCommand= PrepareSQLQuery(SQL);
			myCommand.Connection.Open();
			// CloseConnection ties the connection to the reader. The caller must close the reader,
			// or the connection stays open.
			return myCommand.ExecuteReader(	CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// Execute a SQL Query and returns a scalar value
		/// </summary>
		/// <param name="SQL">SQL Query</param>
		/// <returns>returns a scalar object</returns>
		public static object ExecuteSQLScalar(string SQL)
		{
			OleDbCommand myCommand= PrepareSQLQuery(SQL);
			myCommand.Connection.Open();
			// ExecuteScalar gives the first column of the first row, or null when no row matches.
			object obj;
			try{ obj= myCommand.ExecuteScalar(); }
			finally{ myCommand.Connection.Close(); }
			return obj;
		}

		/// <summary>
		/// Execute a parameterized SQL Query and returns a scalar value
		/// </summary>
		/// <param name="SQL">SQL Query</param>
		/// <param name="parameters">Positional query parameters</param>
		/// <returns>returns a scalar object</returns>
		public static object ExecuteSQLScalar(string SQL, OleDbParameter[] parameters)
		{
			OleDbCommand myCommand= PrepareSQLQuery(SQL, parameters);
			myCommand.Connection.Open();
			object obj;
			try{ obj= myCommand.ExecuteScalar(); }
			finally{ myCommand.Connection.Close(); }
			return obj;
		}
	
		/// <summary>
		/// Execute a SQL Query without returning results.
		/// </summary>
		/// <param name="SQL">SQL Query</param>
		public static void ExecuteSQLNonQuery(string SQL)
		{
			OleDbCommand myCommand= PrepareSQLQuery(SQL);
			myCommand.Connection.Open();
			try{ myCommand.ExecuteNonQuery(); }
			finally{ myCommand.Connection.Close(); }		
		}

		/// <summary>
		/// Execute a parameterized SQL Query without returning results.
		/// </summary>
		/// <param name="SQL">SQL Query</param>
		/// <param name="parameters">Positional query parameters</param>
		public static void ExecuteSQLNonQuery(string SQL, OleDbParameter[] parameters)
		{
			OleDbCommand myCommand= PrepareSQLQuery(SQL, parameters);
			myCommand.Connection.Open();
			try{ myCommand.ExecuteNonQuery(); }
			finally{ myCommand.Connection.Close(); }
		}

		/// <summary>
		/// Retrieve Data in a DataTable
		/// </summary>
		public static DataTable ExecuteSQLDataTable(string SQL)
		{
			DataTable DT= new DataTable();
			OleDbCommand myCommand= PrepareSQLQuery(SQL);
			myCommand.Connection.Open();

			OleDbDataReader r=myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			DataTable schema = r.GetSchemaTable();
			 foreach (DataRow row in schema.Rows)
			{
				// Columns are copied from the reader's schema, keeping the names and .NET types
				// the provider reports.
				DataColumn C= new DataColumn((string)row["ColumnName"], (Type)row["DataType"]);
				DT.Columns.Add(C);

			}

			while(r.Read())
			{
				DataRow row = DT.NewRow();
				foreach (DataColumn col in DT.Columns)
					row[col]=r[col.Caption];
				DT.Rows.Add(row);
			}
			r.Close();
			return DT;
		}
		#endregion
	}
}
