/*
 * Runs the game loop. Start freezes time and shows the how-to-play screen until Fire is pressed.
 * After that, each frame counts down a spawn timer shared across frames. Each spawn comes from the
 * current difficulty band, or from the debug pattern if one is set. The returned wait time and
 * wave-over flag decide when the next spawn happens and when score can move play to the next band.
 * Update also fades the stage colours after TriggerColourChange and eases the shown score toward
 * m_score. Pause, Unpause and GameOver drive the end screen, and GameOver may start postScore to
 * send the score and fetch a world rank.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class gameManagerScript : MonoBehaviour  {
	public TextMesh m_scoreText;
	private int m_score;
	/// <summary>
	/// Eased toward m_score every frame, so the on-screen number counts up rather than jumping.
	/// </summary>
	private float m_scoreDisplay;
	public Renderer m_infectionText;
	
	public Transform[] m_enemyPrefabs;
	public spawnDifficultyScript[] m_difficultyBands;
	/// <summary>
	/// Index into m_difficultyBands. It only grows and stops at the last band.
	/// </summary>
	private int m_currentDifficulty;
	
	private float m_spawnTimer;
	private bool m_gameActive = true;
	/// <summary>
	/// Holds the wave-over flag from the most recent spawn. The clear bonus and the band change are
	/// only checked when the spawn that closed a wave is followed by the next spawn.
	/// </summary>
	private bool m_waveOver;
	public spawnWaveScript m_debugPattern;
	
	public GameObject m_guiGroup;
	public GameObject m_howToPlay;
	public Texture2D m_howToPlayAlt;
	public Animation m_cameraTint;
	public Transform m_cameraTintGUI;
	public Animation m_guiEndScreen;
	public TextMesh m_endScoreText;
	public TextMesh m_endHighScoreText;
	public TextMesh m_endRankText;
	public Transform m_resumeButton;
	public Renderer m_stage;
	/// <summary>
	/// Starts at 1 and falls to 0 at twice game-time speed, so a fade takes half a second of game
	/// time.
	/// </summary>
	private float m_colourTransitionTime;
	private Color m_colourPreviousPrimary;
	private Color m_colourPreviousTint;
	private Color m_colourNewPrimary;
	private Color m_colourNewTint;
	
	public virtual void  Start (){
		ScoreUpdate(0);
		m_infectionText.enabled = false;
		m_guiGroup.SetActiveRecursively(false);
		m_gameActive = false;
		Time.timeScale = 0;
		
		// The how-to-play image is screen width by width / 1.6. A 1280-wide screen gives 800
		// pixels of height.
		float aspectRatio = 1.6f;		

		if (PlayerPrefs.GetInt("control") == 2)
			(m_howToPlay.GetComponent(typeof(GUITexture)) as GUITexture).texture = m_howToPlayAlt;
		
		m_howToPlay.SetActiveRecursively(true);
		m_howToPlay.guiTexture.pixelInset = new Rect(0,0,Screen.width,Screen.width/aspectRatio);
		
		
		(m_cameraTintGUI.GetComponent(typeof(GUITexture)) as GUITexture).pixelInset = new Rect(0,0,Screen.width,Screen.height);
		
		// The stage's current colours become the fade target, so the first TriggerColourChange
		// fades from them.
		m_colourNewPrimary = m_stage.material.GetColor("_Color");
		m_colourNewTint = m_stage.material.GetColor("_RimColor");
		m_endRankText.renderer.enabled = false;
	}
	
	
	public virtual void  ScoreUpdate ( int _value  ){
		m_score = m_score + _value;
	}
	
	
	public virtual void  Update ()
	{
		if (m_gameActive)
		{
			// When no enemies are left, the timer is zeroed so the next spawn is immediate, and a
			// wave closing at that moment earns the band's clear bonus.
			bool clearWave = false;
			
			//check if all enemies are dead. if so, begin next wave
			if (GameObject.FindGameObjectsWithTag("enemy").Length == 0)
			{
				m_spawnTimer = 0;
				clearWave = true;
			}
			
			else
				m_spawnTimer = Mathf.Max(0, m_spawnTimer - Time.deltaTime);
			
			//time to spawn!
			if (m_spawnTimer == 0)
			{
				if (m_waveOver)
				{
					if (clearWave)
						ScoreUpdate(m_difficultyBands[m_currentDifficulty].m_clearBonus);
					
					//trigger colour change and progress difficulty
					if (m_score >= m_difficultyBands[m_currentDifficulty].m_maxScore)
					{
						if (m_difficultyBands[m_currentDifficulty].m_colourChange)
							TriggerColourChange(m_difficultyBands[m_currentDifficulty].m_primaryColour, m_difficultyBands[m_currentDifficulty].m_rimColour);
						
						// Clamped so the last band keeps being reused once reached.
						m_currentDifficulty = Mathf.Min(m_currentDifficulty + 1, m_difficultyBands.Length-1);
					}
				}
				
				if (m_debugPattern)
				{
					SpawnEnemy(m_debugPattern.GetEnemy());
					m_spawnTimer = m_debugPattern.GetWaitTime();
					m_waveOver = m_debugPattern.GetWaveOver();
				}
				else
				{
					SpawnEnemy(m_difficultyBands[m_currentDifficulty].GetEnemy());
					m_spawnTimer = m_difficultyBands[m_currentDifficulty].GetWaitTime();
					m_waveOver = m_difficultyBands[m_currentDifficulty].GetWaveOver();
				}
			}
			
			//toggle pause with escape
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Pause state is read from timeScale, and this branch still runs while paused
				// because m_gameActive stays true.
				if (Time.timeScale != 0)
					Pause();
				else
					Unpause();
			}
		}
		else if (Time.timeScale == 0)
		{
			if (Input.GetButtonDown("Fire"))
			{
				m_guiGroup.SetActiveRecursively(true);
				m_gameActive = true;
				Time.timeScale = 1;
				m_howToPlay.SetActiveRecursively(false);
				SendMessage("ClipOn");
			}
		}
		
		if (m_colourTransitionTime > 0)
		{
			// The fade goes from new toward previous with t falling from 1 to 0, so the colour
			// moves from the previous colour to the new one.
			m_colourTransitionTime = Mathf.Max(m_colourTransitionTime - (Time.deltaTime * 2), 0);
			m_stage.material.SetColor("_Color", Color.Lerp(m_colourNewPrimary, m_colourPreviousPrimary, m_colourTransitionTime));
			m_stage.material.SetColor("_RimColor", Color.Lerp(m_colourNewTint, m_colourPreviousTint, m_colourTransitionTime));
		}
		
		// With dt 0.02 the step is 6% of the gap. A display of 0 chasing a score of 100 shows 6
		// after one frame.
		m_scoreDisplay = Mathf.Lerp(m_scoreDisplay, m_score, Time.deltaTime * 3);
		m_scoreText.text = m_scoreDisplay.ToString("N0");
	}
	
	
	/// <summary>
	/// The previous colours are taken from the last target, not the blended colour, so a change
	/// during a running fade restarts from that target.
	/// </summary>
	public virtual void TriggerColourChange (Color _primaryColour ,  Color _rimColour  )
	{
		m_colourTransitionTime = 1;
		
		m_colourPreviousPrimary = m_colourNewPrimary;
		m_colourPreviousTint = m_colourNewTint;
		
		m_colourNewPrimary = _primaryColour;
		m_colourNewTint = _rimColour;
	}
	
	
	/// <summary>
	/// Returns the fade target, not the colour shown mid-fade.
	/// </summary>
	public virtual Color GetColourPrimary (){
		return m_colourNewPrimary;
	}
	
	
	public virtual Color GetColourTint (){
		return m_colourNewTint;
	}
	
	
	/// <summary>
	/// Shows the end screen straight away. The show clip is set to its last frame and sampled. The
	/// shown high score is the larger of the stored and current score, but nothing is saved here.
	/// </summary>
	public virtual void  Pause (){
		if (PlayerPrefs.GetInt("highscore") < m_score)
			m_endHighScoreText.text = m_score.ToString("N0");
		else
			m_endHighScoreText.text = PlayerPrefs.GetInt("highscore").ToString("N0");
			
		m_endScoreText.text = m_score.ToString("N0");
		m_guiEndScreen.Play("gui_endscreen_show");
		m_guiEndScreen["gui_endscreen_show"].time = m_guiEndScreen["gui_endscreen_show"].length;
		m_guiEndScreen.Sample();
		
		Time.timeScale = 0;
		
		(m_cameraTintGUI.GetComponent(typeof(GUITexture)) as GUITexture).enabled = true;
		
		SendMessage("ClipOff");
	}
	
	
	public virtual void  Unpause (){
		Time.timeScale = 1;
		(m_cameraTintGUI.GetComponent(typeof(GUITexture)) as GUITexture).enabled = false;
		
		m_guiEndScreen.Play("gui_endscreen_hide");
		
		SendMessage("ClipOn");
	}
	
	
	/// <summary>
	/// Picks up to 100 random points on a circle of radius 9, or 6.5 for burst. A point is rejected
	/// if it is within 5.5 of the player or within 1.5 of any enemy measured on the ground plane.
	/// If all tries fail, no enemy spawns.
	/// </summary>
	public virtual void  SpawnEnemy ( EnemyType _enemy  )
	{
		//find player
		GameObject player = GameObject.FindWithTag("Player");
		// With no player found, the origin stands in for the player's position.
		Vector3 playerPosition = Vector3.zero;
		if (player)
			playerPosition = (player.GetComponent(typeof(avatarScript)) as avatarScript).GetPosition();
		
		//find all enemies
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
		
		Vector3 position = Vector3.zero;
		bool spawnFound = false;
		float radius;
		if (_enemy == EnemyType.burst)
			radius = 6.5f;
		else
			radius = 9;
		
		int tryAmount = 100;
		float rot = 0;
		while (!spawnFound && tryAmount > 0)
		{
			tryAmount--;
			rot = Random.Range(0f, 360f);
			// rot 90 gives (9, 0, 0). The rotation of rot + 180 then turns the enemy to face the
			// circle's centre.
			position = new Vector3(Mathf.Sin(rot * Mathf.Deg2Rad), 0, Mathf.Cos(rot * Mathf.Deg2Rad)) * radius;
			
			//check position for player
			if (Vector3.Distance(position, playerPosition) < 5.5f)
				continue;
			
			//check position for enemies
			bool inRange = false;
			for (int i = 0; i < enemies.Length; i++)
			{
				if (Vector3.Distance(position, new Vector3(enemies[i].transform.position.x, 0, enemies[i].transform.position.z)) < 1.5f)
				{
					inRange = true;
					break;
				}
			}
			
			if (inRange)
				continue;
			
			//we got one!
			spawnFound = true;
		}
		
		//Instantiate enemy
		if (spawnFound)
			Instantiate (m_enemyPrefabs[(int)_enemy], position, Quaternion.Euler(0, rot+180, 0));
	}
	
	
	/// <summary>
	/// Coroutine. Clearing m_gameActive stops spawning and the Escape toggle straight away. After
	/// one second it plays the end effects and saves a higher score locally. It posts the score
	/// only when a handle is stored and the network is reachable.
	/// </summary>
	public virtual IEnumerator GameOver (){
		m_gameActive = false;
		m_infectionText.enabled = true;
		m_resumeButton.GetComponent<TextMesh>().text = "react";
		(m_resumeButton.GetComponent(typeof(buttonScript)) as buttonScript).m_menuID = 1;
		yield return new WaitForSeconds (1);
		m_cameraTint.Play("camera_tint_red");
		m_guiEndScreen.Play("gui_endscreen_show");
		(m_cameraTintGUI.GetComponent(typeof(Animation)) as Animation).Play();
		
		if (PlayerPrefs.GetInt("highscore") < m_score)
			PlayerPrefs.SetInt("highscore", m_score);
			
		m_endScoreText.text = m_score.ToString("N0");
		m_endHighScoreText.text = PlayerPrefs.GetInt("highscore").ToString("N0");
		
		//submit scores to online leaderboard. fetch world rank.
		if (PlayerPrefs.GetString("handle", string.Empty) != string.Empty && Application.internetReachability != NetworkReachability.NotReachable)
			StartCoroutine(postScore());
		
		SendMessage("ClipOff");
	}
	
	
	/// <summary>
	/// Sends the score, then asks for the rank. Only the second reply is read, as tab-separated
	/// fields: the rank, then an optional online high score.
	/// </summary>
	public virtual IEnumerator postScore (){
		WWW www = new WWW(Leaderboard.ScoreURL(m_score));
		yield return www;
		
		www = new WWW(Leaderboard.RankURL());
		yield return www;
		
		if (string.IsNullOrEmpty(www.error))
		{
			string[] results = www.text.Split('\t');
			
			int rank = 0;
			// A failed parse leaves rank at 0, which keeps the rank text hidden.
			int.TryParse(results[0], out rank);
			
			//show rank if one was returned
			if (rank != 0)
			{
				m_endRankText.renderer.enabled = true;
				m_endRankText.text = "world rank\n#" + rank.ToString("N0");
			}
			
			//adopt online highscore if it's better than local highscore
			if (results.Length > 1)
			{
				int online = 0;
				int.TryParse(results[1], out online);
				// The online high score replaces the local one only if it is larger.
				if (PlayerPrefs.GetInt("highscore") < online)
				{
					PlayerPrefs.SetInt("highscore", online);
					m_endHighScoreText.text = online.ToString("N0");
				}
		
			}
		}
	}
}
