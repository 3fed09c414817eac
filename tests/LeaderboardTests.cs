/*
 * Opens the menu's leaderboard page against a local score server and checks which ranks are in
 * view as the page scrolls, pages and seeks. It also checks the status text when the server has no
 * scores or has stopped. Open posts players p1 to pN with scores of ten times their number, then
 * "me", so the stored handle ends up as "me". It marks the preferences as version 2 and waits for
 * the page to load. s_server keeps the last opened server so that a test can stop it later.
 */
using System;
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
	// The rank of the first row in view, from the main or the player's column.
	static string FirstRank()
	{
		return Play.Text("ranks").Split('\n')[0] + Play.Text("userRanks").Split('\n')[0];
	}

	static LeaderboardServer s_server;

	static leaderboardNodeScript Open(int _players, int _userScore)
	{
		s_server = new LeaderboardServer();
		Play.Start("menu", s_server);
		for (int i = 1; i <= _players; i++)
			Play.Post("p" + i, i * 10);
		if (_userScore >= 0)
			Play.Post("me", _userScore);
		PlayerPrefs.SetInt("ver", 2);
		Play.Do("wait 1.1", "click leaderboard", "wait 2.5");
		return Play.Get<leaderboardNodeScript>("leaderboardPage");
	}

	[Fact]
	public void LeaderboardShowsThePlayersRowAdoptsTheBestScrollsPagesAndSeeks()
	{
		leaderboardNodeScript leaderboard = Open(350, 1005);
		Assert.Equal("247", FirstRank());
		// Scores of 1010 to 3500 beat 1005, which puts 250 players ahead of "me" at rank 251. With
		// rank 247 at the top, "me" sits on the fifth of ten rows.
		Assert.Equal("\n\n\n\nme\n\n\n\n\n\n", Play.Text("userNames"));
		Assert.Equal("251", Play.Text("userRanks").Trim());
		Assert.Equal(1005, PlayerPrefs.GetInt("highscore"));
		Assert.Equal("1,005", Play.Text("highscore"));

		Play.Do("click up", "wait 1");
		Assert.Equal("237", FirstRank());
		leaderboard.ChangeIndex(-200);
		Play.Do("wait 1");
		Assert.Equal("151", FirstRank());
		Play.Do("click me", "wait 1.5");
		Assert.Equal("247", FirstRank());

		leaderboard.ChangeIndex(-200);
		Play.Do("wait 1.5");
		leaderboard.ChangeIndex(-200);
		Play.Do("wait 1.5");
		Assert.Equal("51", FirstRank());
		leaderboard.ChangeIndex(200);
		Play.Do("wait 1.5");
		Assert.Equal("191", FirstRank());
		Play.Do("click down", "wait 1.5");
		Assert.Equal("201", FirstRank());
		Play.Do("click top", "wait 1.5");
		Assert.Equal("1", FirstRank());
		Assert.Equal("p350", Play.Text("names").Split('\n')[0]);
	}

	[Fact]
	public void LeaderboardSaysWhenTheServerIsDownOrHasNoScores()
	{
		// No players and no posted user score.
		Open(0, -1);
		Assert.Equal("no highscores", Play.Text("status"));
		Assert.Null(Play.Find("ranks"));

		LeaderboardServer server = new LeaderboardServer();
		Play.Start("menu", server);
		server.Stop();
		Play.Do("wait 1.1", "click leaderboard", "wait 2.5");
		Assert.Equal("could not retrieve highscores", Play.Text("status"));

		// A failed page keeps the window shown, and it scrolls on.
		leaderboardNodeScript leaderboard = Open(350, 1005);
		s_server.Stop();
		leaderboard.ChangeIndex(200);
		Play.Do("wait 1.5");
		Assert.Equal("could not retrieve highscores", Play.Text("status"));
		// Starting from rank 247, the page still moves to 341 even though the fetch failed.
		Assert.Equal("341", FirstRank());
	}
}
