/*
 * Runs the 001 part's Poll and Tools, reached through the v001 extern alias, against the database
 * that DatabaseTest rebuilds before the test, checking stored votes, rounded shares, the
 * voted-address check and a direct query.
 */
extern alias v001;
using System.Data;
using Xunit;
using Poll001 = v001::BelleRio.Components.Poll;
using Tools001 = v001::BelleRio.Data.Tools;

namespace BelleRio.Tests
{
	// The 001 part, through its own API, on the same database.
	public class Part001Tests : DatabaseTest
	{
		[Fact]
		public void PollVotesAndChecksThroughItsOwnTools()
		{
			Poll001 poll = new Poll001(1);
			Assert.Equal("Favourite season", poll.Name);
			poll.Vote(1, "10.0.0.1");
			poll.Vote(2, "10.0.0.2");
			poll.Vote(3, "10.0.0.3");
			Assert.Equal(3, poll.TotalVotes);
			Assert.Equal(new[] { 34, 33, 33 }, Hits(poll.Results));
			Assert.True(poll.CheckVotedIP(1, "10.0.0.1"));
			Assert.False(poll.CheckVotedIP(1, "10.0.0.9"));
			// ORDER BY ID gives rows in insert order, so row 2 holds the third vote's address.
			DataTable table = Tools001.ExecuteSQLDataTable("SELECT IPaddress FROM POLLhit ORDER BY ID;");
			Assert.Equal("10.0.0.3", table.Rows[2]["IPaddress"]);
			Assert.Throws<System.Exception>(() => new Poll001(99));
		}
	}
}
