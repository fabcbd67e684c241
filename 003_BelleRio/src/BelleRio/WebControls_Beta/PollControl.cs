/*
 * Shows one poll topic with its description, result rows and vote total, and records a vote when a
 * repeater row raises a command. Page_Load builds the Poll for TopicID, touching the cache if
 * POLL_Cache is "on", then works out Voted from the POLL_VotedCheck mode. Repeater1_ItemCommand
 * relies on the CurrentPOLL and Voted values that Page_Load set earlier in the same request.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BelleRio.Components;
namespace BelleRio.WebControls_Beta
{
	public abstract class PollControl : System.Web.UI.UserControl
	{
		/// <summary>
		/// Evaluated when the control is constructed; a missing BelleRio_ClientDir key leaves just
		/// the fixed suffix, because concatenating null yields an empty string.
		/// </summary>
		protected string ClientImageDir = ConfigurationSettings.AppSettings["BelleRio_ClientDir"]+"/PollControl/img/";
		protected System.Web.UI.WebControls.Label TopicName;
		protected System.Web.UI.WebControls.Label TopicDescription;
		protected System.Web.UI.WebControls.Repeater Repeater1;
			

		protected System.Web.UI.WebControls.Label TotalVotes;
		/// <summary>
		/// Public so the hosting page can set it; it keys the cookie name, the cache entry and the
		/// Poll constructor.
		/// </summary>
		public int TopicID;
		Poll CurrentPOLL;
		protected bool Voted;

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Repeater1.ItemCommand += new System.Web.UI.WebControls.RepeaterCommandEventHandler(this.Repeater1_ItemCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// With "cookie" or "all", a cookie named "P1" plus TopicID means voted; with "ip" or
		/// "all", the Poll checks the host address. With "none" the result is false. Any other
		/// value, including a missing key, throws.
		/// </summary>
		protected bool CheckVoted()
		{
			string strCheck = ConfigurationSettings.AppSettings["POLL_VotedCheck"];
			if (strCheck != "none"&&strCheck != "cookie"&&strCheck != "ip"&&strCheck != "all") throw(new Exception("Bad configuration in Web.config : Key POLL_VotedCheck must contain one of following values : \"none\",\"cookie\",\"ip\",\"all\""));
			if (strCheck == "cookie" || strCheck == "all")
				if (Request.Cookies["P1" + TopicID]!= null) return true;
			if (strCheck == "ip" || strCheck == "all")
				return CurrentPOLL.CheckVotedIP(Request.UserHostAddress);
			return false;
		}

		/// <summary>
		/// Doubles the value, so 40 becomes "80", which Unit.Parse reads as 80 pixels; p must be a
		/// boxed int.
		/// </summary>
		protected Unit GetWidthFromPercent(Object p)
		{
			return Unit.Parse(Convert.ToString(2*(int)p));
		}

		private void Page_Load(object sender, System.EventArgs e)
		{	
			// Cache POLL object for each request
			if (ConfigurationSettings.AppSettings["POLL_Cache"]=="on")
			{
				CurrentPOLL = (Poll)this.Cache["POLL"+TopicID];
				// On a cache hit the cached instance is replaced by a fresh Poll; on a miss the
				// new Poll is both cached and used.
				if (CurrentPOLL == null)
				{
					CurrentPOLL = new Poll(TopicID);
					this.Cache.Insert("POLL"+TopicID,CurrentPOLL);
				}
				else // Need new object to work with recordset
					CurrentPOLL = new Poll(TopicID);
			}
			else
				CurrentPOLL = new Poll(TopicID);
		
			
			// Runs on postbacks too, so the command handler sees this request's Voted value.
			Voted = CheckVoted();
			// On postback the labels and repeater keep their view state instead of rebinding.
			if (!Page.IsPostBack)
			{
				TopicName.Text = CurrentPOLL.Name;
				TopicDescription.Text = CurrentPOLL.Description;
				TotalVotes.Text = CurrentPOLL.TotalVotes.ToString();
				Repeater1.DataSource = CurrentPOLL.Results; 
				Repeater1.DataBind();

				
			}
		}

		protected void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e)
		{
			if (!Voted)
			{
				// Set cookie
				HttpCookie cookie1 = new HttpCookie("P1" + TopicID);
				// The cookie is written on every vote, even when the check mode ignores cookies.
				cookie1.Expires = System.DateTime.Now.AddMonths(1);
				Response.Cookies.Add(cookie1);
			
				// Vote
				CurrentPOLL.Vote(Convert.ToInt16(e.CommandArgument),Request.UserHostAddress);

				// Increment total votes
				TotalVotes.Text = Convert.ToString(Convert.ToInt32(TotalVotes.Text)+1);

				// Check if must block voting for this request
				if (ConfigurationSettings.AppSettings["POLL_VotedCheck"] != "none")
					Voted = true;

				// Rebind results
				Repeater1.DataSource = CurrentPOLL.Results; 
				Repeater1.DataBind();
			}
		}

	}
}
