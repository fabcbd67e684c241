using System;
using System.Data;
using System.Data.OleDb;
using BelleRio.Data;
using PollDAL=BelleRio.Data.Tools;
namespace BelleRio.Components{
	/// <summary>
	/// Contient les résultats complet d'un Sondage . Permet de remplir un graphique avec les résultats du sondage , grace à la collection de données Results.
	/// </summary>
	
	public class Poll{
		public readonly int TopicID;
		public string Name;
		public string Description;
		int _TotalVotes=0;
		DataTable _Results=null;
		/// <summary>
		/// Collection de données , Informations de base concernant le sondage.
		/// </summary>
		public DataTable Results{
			get{
				return this._Results;
			}
		}

		public int TotalVotes{
			get{ return this._TotalVotes;}
		}
		public Poll(int topicID){
			OleDbDataReader r;
			string SQL="SELECT [Name],Description,  (SELECT     COUNT(*) FROM POLLhit,POLLquestion WHERE POLLquestion.ID=POLLquestionID AND POLLtopicID="+topicID+") as Total  FROM POLLtopic WHERE ID="+topicID+";";
			r= PollDAL.ExecuteSQLReader(SQL);
			// An empty result means no topic with this ID, so construction fails rather than
			// leaving Name and Description unset.
			if(!r.Read()){ r.Close(); throw new Exception("No PollTopic found . Did you specify TopicID parameter ? ");}
			//get values from database
			TopicID= topicID;
			Name=(string)r["Name"];
			Description= (string)r["Description"];
			// Total counts every vote across all answers of this topic. Percentages in Refresh are
			// taken against it.
			this._TotalVotes = (int)r["Total"];
			r.Close();

			//Build a table for the results
			DataColumn colID = new DataColumn("ID", Type.GetType("System.Int32"));
			DataColumn colQuestion= new DataColumn("Question", Type.GetType("System.String"));
			DataColumn colHits= new DataColumn("Hits", Type.GetType("System.Int32"));
			this._Results=new DataTable();
			this._Results.Columns.Add(colID);
			this._Results.Columns.Add(colQuestion);
			this._Results.Columns.Add(colHits);

			// The table is filled only after TotalVotes is known, because each row's share divides
			// by it.
			Refresh();
		}

		/// <summary>
		/// Rebuilds Results from scratch on every call. Each Hits cell holds a rounded percentage,
		/// not a vote count.
		/// </summary>
		void Refresh(){
			OleDbDataReader r= PollDAL.ExecuteSQLReader("SELECT ID, Question, (SELECT COUNT(*) FROM POLLhit WHERE POLLhit.POLLquestionID=POLLquestion.ID) as Hits FROM POLLquestion WHERE POLLtopicID="+TopicID+";");
			this._Results.Rows.Clear();
			//Fetch results and build a datatable
			DataRow AnswerWithMoreVotes=null;
			int MorevotesCount=0;
			int ResultSum=0;
			int Percent=0;
			while(r.Read()){
				DataRow MyRow=this._Results.NewRow();
				MyRow["ID"]=r["ID"];
				MyRow["Question"]=r["Question"];
				// Calculate votes percentages
				if(this._TotalVotes!=0)
					Percent=(int)Math.Round(Convert.ToDouble(r["Hits"])/this._TotalVotes*100);
				MyRow["Hits"]=Percent;
				//store the answer with more votes
				if(Percent>MorevotesCount){
					AnswerWithMoreVotes=MyRow;
					MorevotesCount=Percent;
				}
				ResultSum+=Percent;
				this._Results.Rows.Add(MyRow);
			}
			// fix high result value , to display a sum of 100 %
			if(ResultSum!=100 && AnswerWithMoreVotes!=null)
				AnswerWithMoreVotes["Hits"]=(int)AnswerWithMoreVotes["Hits"]+(100-ResultSum);
			r.Close();
		}

		/// <summary>
		/// Check for the presence of these IP address in database. The test ignores the NetMask.
		/// </summary>
		public bool CheckVotedIP(string IPaddress){
			//Check for existing vote registered with the same IP Address
			object result=PollDAL.ExecuteSQLScalar("SELECT   POLLhit.ID FROM POLLhit, POLLquestion WHERE POLLtopicID="+TopicID+" AND POLLquestionID=POLLquestion.ID AND IPaddress = ?;",
				new OleDbParameter[]{ new OleDbParameter("IPaddress", IPaddress==null ? "" : IPaddress) });
			// The query returns the ID of a matching vote, or nothing. Any non-zero ID counts as
			// already voted.
			int hits= (result==null || result==DBNull.Value) ? 0 : (int)result;
			if(hits!=0)return true;
			return false;
		}

		/// <summary>
		/// Save a Vote for the Specified Question
		/// </summary>
		public void Vote(int questionID, string IPaddress){
			// A null address is stored as an empty string, matching the lookup in CheckVotedIP.
			PollDAL.ExecuteSQLNonQuery("INSERT INTO POLLhit(POLLQuestionID,IPAddress) VALUES ("+questionID+",?)",
				new OleDbParameter[]{ new OleDbParameter("IPAddress", IPaddress==null ? "" : IPaddress) });
			// The in-memory total is bumped instead of re-queried, so Refresh divides by the new
			// count.
			this._TotalVotes++;
			Refresh();
		}
	}
}
