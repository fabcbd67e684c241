/*
 * Tests the current Poll and Tools against a database file rebuilt before each test.
 * DatabaseTest's constructor points DataDirectory at a temp folder, deletes the old file and runs
 * poll.sql, so every test starts with topic 1, its three answers and no votes. Tests run one at a
 * time because they all share that single file.
 */
using System;
using System.Data;
using System.IO;
using BelleRio.Components;
using BelleRio.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelleRio.Tests
{
	// Each test starts from a new database built from the shipped schema through the 002 part's Tools.
	public abstract class DatabaseTest
	{
		protected DatabaseTest()
		{
			string dir = Path.Combine(Path.GetTempPath(), "BelleRio.Tests");
			Directory.CreateDirectory(dir);
			File.Delete(Path.Combine(dir, "poll-test.db"));
			AppDomain.CurrentDomain.SetData("DataDirectory", dir);
			Tools.ExecuteSQLNonQuery(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "poll.sql")));
		}

		/// <summary>
		/// The unboxing cast to int needs the Hits column to hold Int32 values, which the OleDb
		/// stub gives for SQLite integers.
		/// </summary>
		protected static int[] Hits(DataTable results)
		{
			int[] hits = new int[results.Rows.Count];
			for (int i = 0; i < hits.Length; i++)
				hits[i] = (int)results.Rows[i]["Hits"];
			return hits;
		}
	}

	public class PollTests : DatabaseTest
	{
		[Fact]
		public void PollLoadsTopicAndAnswers()
		{
			Poll poll = new Poll(1);
			Assert.Equal("Favourite season", poll.Name);
			Assert.Equal("Which season do you like best?", poll.Description);
			Assert.Equal(0, poll.TotalVotes);
			Assert.Equal(3, poll.Results.Rows.Count);
			Assert.Equal("Summer", poll.Results.Rows[1]["Question"]);
			Assert.Equal(new[] { 0, 0, 0 }, Hits(poll.Results));
		}

		// Rounded shares that don't add up to 100 give the difference to the first largest one.
		[Fact]
		public void VoteIsStoredAndSharesAddUpTo100()
		{
			Poll poll = new Poll(1);
			poll.Vote(1, "10.0.0.1");
			poll.Vote(2, "10.0.0.2");
			poll.Vote(3, "10.0.0.3");
			Assert.Equal(3, poll.TotalVotes);
			Assert.Equal(new[] { 34, 33, 33 }, Hits(poll.Results));
			// COUNT(*) comes back as int through the stub, so this unboxing cast works where a
			// long would throw InvalidCastException.
			Assert.Equal(3, (int)Tools.ExecuteSQLScalar("SELECT COUNT(*) FROM POLLhit"));
			// A new Poll loads its results from the database again, showing the shares come from
			// the stored hits rather than from the first object's state.
			Assert.Equal(new[] { 34, 33, 33 }, Hits(new Poll(1).Results));
		}

		[Fact]
		public void CheckVotedIPTellsVoterFromNewAddress()
		{
			Poll poll = new Poll(1);
			poll.Vote(1, "10.0.0.1");
			Assert.True(poll.CheckVotedIP("10.0.0.1"));
			Assert.False(poll.CheckVotedIP("10.0.0.2"));
		}

		[Fact]
		public void UnknownTopicThrows()
		{
			Exception e = Assert.Throws<Exception>(() => new Poll(99));
			Assert.StartsWith("No PollTopic found", e.Message);
		}

		[Fact]
		public void ExecuteSQLDataTableCopiesRowsAndColumns()
		{
			DataTable table = Tools.ExecuteSQLDataTable("SELECT ID, Question FROM POLLquestion WHERE POLLtopicID=1 ORDER BY ID;");
			Assert.Equal(new[] { "ID", "Question" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName });
			Assert.Equal(typeof(int), table.Columns["ID"].DataType);
			Assert.Equal(3, table.Rows.Count);
			Assert.Equal("Summer", table.Rows[1]["Question"]);
		}
	}
}
