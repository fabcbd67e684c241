using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Net;
using System.Web.UI;
using BelleRio.WebControls;
using Xunit;

namespace BelleRio.Tests
{
	public class ConfirmButtonTests : MarshalByRefObject
	{
		// Under Mono, a rendered control puts System.Web's configuration in place of the test's
		// appSettings, so the button renders in an AppDomain of its own.
		[Fact]
		public void RendersConfirmOnClick()
		{
			AppDomain domain = AppDomain.CreateDomain("ConfirmButton", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				ConfirmButtonTests other = (ConfirmButtonTests)domain.CreateInstanceAndUnwrap(GetType().Assembly.FullName, GetType().FullName);
				string html = other.Render("Delete this poll?");
				Match onclick = Regex.Match(html, "onclick=\"([^\"]*)\"");
				Assert.Equal("return confirm('Delete this poll?');", WebUtility.HtmlDecode(onclick.Groups[1].Value));
				// An apostrophe or a line break in the message stays inside the script's string.
				onclick = Regex.Match(other.Render("Don't go.\nReally?"), "onclick=\"([^\"]*)\"");
				Assert.Matches(@"^return confirm\('([^'\\\r\n]|\\.)*'\);$", WebUtility.HtmlDecode(onclick.Groups[1].Value));
			}
			finally
			{
				AppDomain.Unload(domain);
			}
		}

		public string Render(string message)
		{
			ConfirmButton button = new ConfirmButton();
			button.ConfirmMessage = message;
			StringWriter html = new StringWriter();
			button.RenderControl(new HtmlTextWriter(html));
			return html.ToString();
		}
	}
}
