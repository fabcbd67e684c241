using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace BelleRio.Tests
{
	// The example site end to end, started with the README's start command on a new database.
	public class ExampleSiteTests
	{
		static readonly Uri Page = new Uri("http://127.0.0.1:8080/example.aspx");
		// A request that reaches the host while it reloads the site gets no answer; WaitForPage asks again.
		static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
		readonly CookieContainer cookies = new CookieContainer();
		HttpClient client;

		[Fact]
		public void ShowsPollTakesOneVoteAndAppliesVotedCheck()
		{
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "start.sh")))
				root = Path.GetDirectoryName(root.TrimEnd('/'));
			string site = Path.Combine(root, "003_BelleRio/src/PollExample/");
			string config = File.ReadAllText(site + "Web.config");
			File.Delete(site + "App_Data/poll.db");
			client = new HttpClient(new HttpClientHandler { CookieContainer = cookies }) { Timeout = Wait };
			Process server = Process.Start(new ProcessStartInfo("bash", root + "/start.sh") { UseShellExecute = false });
			try
			{
				string page = WaitForPage("Total votes");
				Assert.Contains("Favourite season", page);
				Assert.Equal("0", Total(page));
				HttpResponseMessage bar = client.GetAsync(new Uri(Page, Regex.Match(page, "<img src=\"([^\"]*)\"").Groups[1].Value)).Result;
				Assert.Equal("image/gif", bar.Content.Headers.ContentType.MediaType);

				string button = Regex.Match(page, "name=\"([^\"]*)\" value=\"Summer\"").Groups[1].Value;
				string voted = PostBack(page, button);
				Assert.Equal("1", Total(voted));
				Assert.Equal(new[] { "0", "100", "0" }, Shares(voted));
				Assert.Contains("width:200px", voted);
				Assert.NotNull(cookies.GetCookies(Page)["P11"]);

				// The site's POLL_VotedCheck is "cookie": the cookie that came back stops a second vote.
				PostBack(page, button);
				Assert.Equal("1", Total(client.GetStringAsync(Page).Result));

				// A total above 32767 still takes a vote.
				Process.Start("sqlite3", site + "App_Data/poll.db \"WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i+1 FROM n WHERE i<32767) INSERT INTO POLLhit (POLLquestionID, IPaddress) SELECT 1, '10.0.0.1' FROM n;\"").WaitForExit();
				client = new HttpClient { Timeout = Wait };
				Assert.Equal("32769", Total(PostBack(client.GetStringAsync(Page).Result, button)));

				// The host reloads the site when Web.config changes.
				File.WriteAllText(site + "Web.config", config.Replace("value=\"cookie\"", "value=\"other\""));
				WaitForPage("Bad configuration in Web.config");
				File.WriteAllText(site + "Web.config", config.Replace("value=\"cookie\"", "value=\"ip\""));
				WaitForPage("Total votes");
				// "ip": the same address without the cookie votes nothing either.
				client = new HttpClient { Timeout = Wait };
				PostBack(page, button);
				Assert.Equal("32769", Total(client.GetStringAsync(Page).Result));
			}
			finally
			{
				File.WriteAllText(site + "Web.config", config);
				Process.Start("kill", "-TERM " + server.Id).WaitForExit();
				server.WaitForExit(30000);
			}
		}

		// The first request builds the site and compiles the page, so it may take a while.
		string WaitForPage(string expected)
		{
			for (int i = 0; i < 180; i++)
			{
				try
				{
					string page = client.GetAsync(Page).Result.Content.ReadAsStringAsync().Result;
					if (page.Contains(expected))
						return page;
				}
				catch (AggregateException) { }
				Thread.Sleep(1000);
			}
			throw new TimeoutException("No page with \"" + expected + "\" at " + Page);
		}

		string PostBack(string page, string target)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			form["__EVENTTARGET"] = target;
			form["__EVENTARGUMENT"] = "";
			foreach (string field in new[] { "__VIEWSTATE", "__EVENTVALIDATION" })
				form[field] = Regex.Match(page, "id=\"" + field + "\" value=\"([^\"]*)\"").Groups[1].Value;
			return client.PostAsync(Page, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
		}

		static string Total(string page)
		{
			return Regex.Match(page, "id=\"Poll1_TotalVotes\">(\\d+)<").Groups[1].Value;
		}

		static string[] Shares(string page)
		{
			MatchCollection matches = Regex.Matches(page, "<td>(\\d+)%</td>");
			string[] shares = new string[matches.Count];
			for (int i = 0; i < shares.Length; i++)
				shares[i] = matches[i].Groups[1].Value;
			return shares;
		}
	}
}
