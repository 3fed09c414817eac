using System;
using UnityEngine;

/// <summary>
/// Addresses of the online leaderboard for the saved handle.
/// </summary>
public class Leaderboard 
{
	/// <summary>
	/// The server's base address; the start sets it.
	/// </summary>
	public static string s_URL = "http://www.scores.example/antibody/";
	
	static string Handle()
	{
		return Uri.EscapeDataString(PlayerPrefs.GetString("handle", string.Empty));
	}
	
	public static string ScoreURL(int _score)
	{
		return s_URL + "score?name=" + Handle() + "&score=" + _score;
	}
	
	public static string RankURL()
	{
		return s_URL + "rank?name=" + Handle();
	}
	
	public static string ListURL(int _index)
	{
		return s_URL + "list?index=" + _index;
	}
}
