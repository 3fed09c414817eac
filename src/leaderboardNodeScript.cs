/*
 * Shows a scrolling ten-row leaderboard window over a block of names and scores fetched from a
 * server, drawing the player's own row in a separate set of text meshes. PreActivate clears the
 * text and starts GetData. When a handle is stored, GetData asks for the player's rank and starts
 * the block about 100 ranks above it, then loads the block through GetSegment. ChangeIndex and
 * Seek move the scroll target, and they reload a neighbouring block when the window reaches a
 * block edge, with paging treating a block as full at 200 rows. Update eases the shown position
 * toward the target each frame, while m_waitingOnServer blocks overlapping requests and freezes
 * Update.
 */
using UnityEngine;

using System;
using System.Collections;

[Serializable]
public class leaderboardNodeScript : MonoBehaviour 
{
	string m_URL = "http://www.scores.example/antibody/";
	
	public GameObject[] m_showList;

	public TextMesh m_statusText;

	public TextMesh m_textRank;
	public TextMesh m_textName;
	public TextMesh m_textScore;

	public TextMesh m_userTextRank;
	public TextMesh m_userTextName;
	public TextMesh m_userTextScore;
	
	bool m_active = false;
	
	/// <summary>
	/// m_indexTop is the 0-based rank of the first row held in m_names; m_userIndex is the player's
	/// 0-based rank, or -1 when unknown.
	/// </summary>
	int m_indexTop;
	int m_userIndex;
	
	/// <summary>
	/// m_index is the eased, fractional row offset into m_names that is drawn; m_indexGoal is the
	/// whole-row offset it eases toward, kept within 0 and Length-10.
	/// </summary>
	float m_index;
	int m_indexGoal;
	
	bool m_indexEnd;
	
	string[] m_names;
	int[] m_scores;
	
	/// <summary>
	/// Set while a rank or list request runs; it also stays set after a failed first load or an
	/// empty board, which keeps Update from drawing rows that were never loaded.
	/// </summary>
	bool m_waitingOnServer;
	
	public mainMenuScript m_mainMenuScript;

	public virtual void PreActivate()
	{
		foreach (GameObject showObject in m_showList) 
		{
			showObject.active = false;
		}
		m_textRank.text = string.Empty;
		m_textName.text = string.Empty;
		m_textScore.text = string.Empty;
		
		m_userTextRank.text = string.Empty;
		m_userTextName.text = string.Empty;
		m_userTextScore.text = string.Empty;
		
		m_statusText.gameObject.active = true;
		m_statusText.text = "retrieving from server";
		
		StartCoroutine(GetData());
	}
	
	public virtual void Activate(bool _value) 
	{
		m_active = _value;
		
		if (m_active) 
		{
			return;
		}
		else
		{
			m_waitingOnServer = false;
		}
	}

	public virtual void ChangeIndex(int _value)
	{
		// With 200 rows the goal stays within 0..190, so the ten rows from the goal always fit
		// inside the block.
		m_indexGoal = Mathf.Clamp(m_indexGoal + _value, 0, Mathf.Max(0, m_names.Length - 10));
		
		if (_value < 0) 
		{
			// Scrolling up onto the first row of a block that does not start at rank 0 loads the
			// block up to 100 ranks earlier.
			if (!m_waitingOnServer && m_indexGoal == 0 && m_indexTop > 0) 
			{
				// The offset is the real shift, which is under 100 near rank 0, so the visible
				// rows stay in place.
				int indexTop = m_indexTop;
				m_indexTop = Mathf.Max(0, m_indexTop - 100);
				GetSegment(true, indexTop - m_indexTop);
			}
		}
		else if (_value > 0 && !m_waitingOnServer && m_indexGoal == m_names.Length - 10 && m_names.Length == 200) 
		{
			// Scrolling down to the last window of a full 200-row block moves the block 100 ranks
			// later; the -100 offset keeps the same ranks on screen, for example goal 190 becomes
			// 90.
			m_indexTop += 100;
			GetSegment(true, -100);
		}
	}
	
	public virtual void Seek(int _index)
	{
		if (m_waitingOnServer) 
		{
			return;
		}
		int indexTop = m_indexTop;
		
		// Index 0 jumps to rank 1; any other index jumps to the player's row, and does nothing
		// when the player's rank is unknown.
		if (_index == 0) 
		{
			if (m_indexTop > 0) 
			{
				m_indexTop = 0;
				StartCoroutine(GetSegment(true, indexTop, 0));
			}
			else 
			{
				m_indexGoal = 0;
			}
		}
		else if (m_userIndex != -1)
		{
			// A player rank outside the loaded block reloads a block starting 100 ranks above it,
			// with the player fifth in the window: rank index 350 gives top 250 and goal 96.
			if (m_userIndex < m_indexTop || m_userIndex >= m_indexTop + 200) 
			{
				m_indexTop = Mathf.Max(0, m_userIndex - 100);
				StartCoroutine(GetSegment(true, indexTop - m_indexTop, m_userIndex - m_indexTop - 4));
			}
			else 
			{
				m_indexGoal = Mathf.Clamp(m_userIndex - m_indexTop - 4, 0, Mathf.Max(0, m_names.Length - 10));
			}
		}
	}
	
	public virtual void Update()
	{
		if (!m_active || m_waitingOnServer) 
		{
			return;
		}
		// Lerp by deltaTime*6 closes about a tenth of the remaining gap per frame at 60 fps.
		m_index = Mathf.Lerp(m_index, m_indexGoal, Time.deltaTime * 6);
		
		int nameIndex = Mathf.RoundToInt(m_index);
		
		int length = Mathf.Min(m_names.Length, 10);
		
		string showRank = null;
		string showNames = null;
		string showScores = null;
		
		string userRank = null;
		string userNames = null;
		string userScores = null;
		
		int i = 0;
		
		// Each row writes a line into both column sets, with the player's row in the user meshes
		// and a blank line in the normal ones, and the reverse for every other row, so both sets
		// stay line-aligned.
		for (; i < length; ++i) 
		{
			if (m_indexTop + nameIndex + i == m_userIndex) 
			{
				showRank = showRank + "\n";
				showNames = showNames + "\n";
				showScores = showScores + "\n";
				
				// Ranks are shown 1-based, as the absolute index plus one.
				userRank = userRank + (m_indexTop + nameIndex + i + 1) + "\n";
				userNames = userNames + m_names[nameIndex + i] + "\n";
				userScores = userScores + m_scores[nameIndex + i].ToString("N0") + "\n";
			}
			else 
			{
				showRank = showRank + (m_indexTop + nameIndex + i + 1) + "\n";
				showNames = showNames + m_names[nameIndex + i] + "\n";
				showScores = showScores + m_scores[nameIndex + i].ToString("N0") + "\n";
				
				userRank = userRank + "\n";
				userNames = userNames + "\n";
				userScores = userScores + "\n";
			}
		}
		
		m_textRank.text = showRank;
		m_textName.text = showNames;
		m_textScore.text = showScores;
		
		m_userTextRank.text = userRank;
		m_userTextName.text = userNames;
		m_userTextScore.text = userScores;
	}

	public virtual IEnumerator GetData() 
	{
		if (!m_waitingOnServer) 
		{
			// Without a stored handle there is no player rank, so the board opens at rank 1.
			if (PlayerPrefs.GetString("handle", string.Empty) != string.Empty) 
			{	
				m_waitingOnServer = true;
				
				WWW rankPage = new WWW(Leaderboard.RankURL());
				
				yield return rankPage;
				
				m_waitingOnServer = false;
				
				if (!string.IsNullOrEmpty(rankPage.error)) 
				{
					m_userIndex = -1;
					m_indexTop = 0;
					m_index = 0;
					m_indexGoal = 0;
				}
				else 
				{
					// The rank reply is tab separated, with the 1-based rank first and an optional
					// score after it; a failed parse leaves result 0, which gives m_userIndex -1.
					string[] results = rankPage.text.Split('\t');

					int result = 0;
					int.TryParse(results[0], out result);

					m_userIndex = result - 1;
					// Rank 351 gives m_userIndex 350, m_indexTop 250 and goal Clamp(96, 0, 190) =
					// 96.
					m_indexTop = Mathf.Max(0, m_userIndex - 100);
					m_index = 0;
					m_indexGoal = Mathf.Clamp(m_userIndex - m_indexTop - 4, 0, 190);
					
					if (results.Length > 1) 
					{
						int.TryParse(results[1], out result);

						int highscore = result;
						
						// The stored high score is only raised, never lowered, by the server's
						// value.
						if (PlayerPrefs.GetInt("highscore") < highscore) 
						{
							PlayerPrefs.SetInt("highscore", highscore);

							m_mainMenuScript.StartCoroutine(m_mainMenuScript.RefreshHighScore());
						}
					}
				}
			}
			else 
			{
				m_userIndex = -1;
				m_indexTop = 0;
				m_index = 0;
				m_indexGoal = 0;
			}
			
			GetSegment(false, 0);
		}
	}
	
	public virtual void GetSegment(bool _checkRank, int _offset)
	{
		StartCoroutine(GetSegment(_checkRank, _offset, -1));
	}

	public virtual IEnumerator GetSegment(bool _checkRank, int _offset, int _goal) 
	{
		if (!m_waitingOnServer) 
		{
			m_waitingOnServer = true;
			
			// A rank check is made only when asked and a handle is stored; a failed rank reply
			// keeps the old m_userIndex.
			if (_checkRank && PlayerPrefs.GetString("handle", string.Empty) != string.Empty) 
			{
				WWW rankPage = new WWW(Leaderboard.RankURL());
				
				yield return rankPage;
				
				if (string.IsNullOrEmpty(rankPage.error)) 
				{
					string[] results = rankPage.text.Split('\t');
					
					int result = 0;
					int.TryParse(results[0], out result);

					m_userIndex = result - 1;
				}
			}
			
			WWW segmentPage = new WWW(Leaderboard.ListURL(m_indexTop));
			
			yield return segmentPage;
			
			if (!string.IsNullOrEmpty(segmentPage.error)) 
			{
				// A failed page or seek keeps the window already shown; a failed first load stays on
				// the status text.
				m_indexTop += _offset;
				m_waitingOnServer = !_checkRank;
				m_statusText.gameObject.active = true;
				m_statusText.text = "could not retrieve highscores";
			}
			else 
			{
				// The list reply alternates name and score fields separated by tabs; the floor
				// drops an odd trailing field.
				string[] results = segmentPage.text.Split('\t');

				int length = Mathf.FloorToInt(results.Length * 0.5f);

				int i = 0;
				
				if (length > 0) 
				{
					m_names = new string[length];
					m_scores = new int[length];
					
					for (; i < length; ++i) 
					{
						m_names[i] = results[i * 2];
						m_scores[i] = UnityScript.Lang.UnityBuiltins.parseInt(results[i * 2 + 1]);
					}
					
					// Shifting both the eased position and the goal by the offset keeps the same
					// ranks on screen after the block start moves.
					m_index = Mathf.Clamp(m_index + _offset, 0, Mathf.Max(0, m_names.Length - 10));
					
					// A goal of -1 keeps the current target, shifted by the offset; any other goal
					// sets the target directly.
					if (_goal == -1)
						m_indexGoal = Mathf.Clamp(m_indexGoal + _offset, 0, Mathf.Max(0, m_names.Length - 10));
					else
						m_indexGoal = Mathf.Clamp(_goal, 0, Mathf.Max(0, m_names.Length - 10));
				}
				else 
				{
					// An empty reply adds the offset back, which returns m_indexTop to the block
					// start it had before the request.
					m_indexTop += _offset;
				}
				
				// Only an empty reply at rank 0 shows "no highscores", and it leaves
				// m_waitingOnServer set.
				if (length > 0 || m_indexTop > 0) 
				{
					foreach (GameObject showObject in m_showList) 
					{
						showObject.active = true;
					}
					
					m_statusText.gameObject.active = false;
					
					m_waitingOnServer = false;
				}
				else 
				{
					m_statusText.text = "no highscores";
				}
			}
		}
	}
}
