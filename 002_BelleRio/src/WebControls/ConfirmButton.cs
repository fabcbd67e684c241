/*
 * Renders a button whose click first shows a browser confirm dialog, so the click goes ahead only
 * if the user accepts.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BelleRio.WebControls

{
	public class ConfirmButton : System.Web.UI.WebControls.Button
	{

		public string ConfirmMessage = "Are you sure ?";
		
		protected override void  AddAttributesToRender(HtmlTextWriter writer)
		{
			// Encoding the message keeps quotes or line breaks in it from ending the JavaScript
			// string early.
			writer.AddAttribute("onclick", "return confirm('" + HttpUtility.JavaScriptStringEncode(ConfirmMessage) + "');");
			base.AddAttributesToRender(writer);
		}
	}
}
