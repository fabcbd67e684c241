using System;
using System.Data;
using System.Data.OleDb;
using BelleRio.Data;

namespace BelleRio.Components
{
    
	public class Poll
	{
		
		// PollTopic identifier
		public readonly int TopicID;
		// Poll name
		public string Name;
		// Description (if any)
		public string Description;
		
		// Total votes cast
		private int _TotalVotes;
		
		// Results datatable associated with this poll.
		private DataTable _Results;
		public DataTable Results
		{
			get
			{
				return _Results;
			}
		}
		
		// The total number of votes
		public int TotalVotes
		{
			get
			{
				return _TotalVotes;
			}
		}
		
		// Poll constructor
		public Poll( int topicID )
		{
			// Vars
			OleDbDataReader rs;
			DataColumn cID, cQuestion, cHits;
			 
			// Search for PollTopic datas
			rs = Tools.ExecuteSQLReader("SELECT [Name],Description,  (SELECT     COUNT(*) FROM POLLhit,POLLquestion WHERE POLLquestion.ID=POLLquestionID AND POLLtopicID=" + topicID + ") as Total  FROM POLLtopic WHERE ID=" + topicID + ";");
			// The reader owns the connection, so it is closed before this throw.
			if (rs.Read()==false)
			{
				rs.Close();
				throw new Exception("No PollTopic found . Did you specify TopicID parameter ? ");
			}
			
			this.TopicID = topicID;
			this.Name = ((string)rs["Name"]);
			this.Description = ((string)rs["Description"]);
			// Total counts votes across all answers of this topic and is the divisor for every
			// percentage in Refresh.
			this._TotalVotes = ((int)rs["Total"]);
			
			// Close recordset
			rs.Close();
			
			// Build results datatable
			cID = new DataColumn("ID", Type.GetType("System.Int32"));
			cQuestion = new DataColumn("Question", Type.GetType("System.String"));
			cHits = new DataColumn("Hits", Type.GetType("System.Int32"));

			this._Results = new DataTable();
			this._Results.Columns.Add(cID);
			this._Results.Columns.Add(cQuestion);
			this._Results.Columns.Add(cHits);
			
			// Execute actual vote search
			this.Refresh();
			
		}
		
		// Refresh the results
		private void Refresh()
		{
		
			// Vars
			OleDbDataReader rs;
			DataRow result, tmpResult = null;
			int tmpHits = 0;
			int totalHits = 0;
			int hits = 0;
			
			// Look for votes
			rs = Tools.ExecuteSQLReader("SELECT ID, Question, (SELECT COUNT(*) FROM POLLhit WHERE POLLhit.POLLquestionID=POLLquestion.ID) as Hits FROM POLLquestion WHERE POLLtopicID=" + this.TopicID + ";");
			
			// Prepare result set
			this._Results.Rows.Clear();

			// Compute values
			while(rs.Read())
			{
			
				// Prepare value
				result = this._Results.NewRow();
				result["ID"] = rs["ID"];
				result["Question"] = rs["Question"];
				// With no votes recorded, hits keeps its initial 0 for every answer, so all shares
				// show 0 and no row is picked for compensation.
				if(this._TotalVotes!=0)
					hits = (int)Math.Round(Convert.ToDouble(rs["Hits"])/this._TotalVotes*100);
				result["Hits"] = hits;
				
				// Search for max hits
				if(hits>tmpHits)
				{
					// Only the reference is kept; the row is added to the table below, so changing
					// it later changes the stored row.
					tmpResult = result;
					tmpHits = hits;
				}

				// Count the sum of all results. This allows us to compensate the rounding.
				totalHits = totalHits + hits;

				// Load next result
				this._Results.Rows.Add(result);
				
			}

			// Add compensation hits
			if(totalHits!=100 && tmpResult!=null)
				tmpResult["Hits"] = ((int)tmpResult["Hits"]) + (100-totalHits);

			// Close recordset
			rs.Close();

		}
		
		// Check the vote IP address
		public bool CheckVotedIP( int topicID, string IPaddress )
		{
			int result;
			object found = BelleRio.Data.Tools.ExecuteSQLScalar("SELECT   POLLhit.ID FROM POLLhit, POLLquestion WHERE POLLtopicID=" + topicID + " AND POLLquestionID=POLLquestion.ID AND IPaddress = ?;", IPaddress);
			// Any row found means the address has voted; a null or DBNull scalar means it has not.
			result = (found == null || found == DBNull.Value) ? 0 : (int)found;
			if(result!=0)
				return true;
			else
				return false;
		}
		
		// Execute a vote query
		public void Vote( int questionID, string IPaddress )
		{
			// Execute SQL
			BelleRio.Data.Tools.ExecuteSQLNonQuery("INSERT INTO POLLhit(POLLQuestionID,IPAddress) VALUES (" + questionID + ",?)", IPaddress);
			
			// Increase our own count without performing a new SQL query
			this._TotalVotes++;
			
			// Refresh results
			this.Refresh();

		}
		
	}
	
}
