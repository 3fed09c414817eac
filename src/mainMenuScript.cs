/*
 * Runs the main menu. Start wipes stored preferences whose saved version is older than s_version,
 * then shows or hides the stored high score. It also hides the quit button in the web player and
 * the leaderboard button when offline. GameStart fades the screen and music, then loads the "main"
 * level; if that level is still streaming, Update shows progress and loads it once it can.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class mainMenuScript : MonoBehaviour 
{
	public Animation m_fader;
	public AudioSource m_music;
	bool m_gameStart;

	public Renderer m_highscoreLabel;
	public Transform m_highscoreText;

	public Transform m_leaderboardButton;
	public Transform m_quitButton;

	public TextMesh m_loadingText;
	bool m_streamingLoad;

	[System.NonSerialized]
	static int s_version = 2;

	public virtual void Start()
	{
		// A missing ver key reads as 0, so a first run also clears and stamps the current version.
		if (PlayerPrefs.GetInt("ver", 0) < s_version) 
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("ver", s_version);
		}
		
		Time.timeScale = 1;
		
		Screen.showCursor = true;
		
		if (PlayerPrefs.HasKey("highscore")) 
		{
			TextMesh highscoreTextMesh = (TextMesh)m_highscoreText.GetComponent(typeof(TextMesh));

			highscoreTextMesh.text = PlayerPrefs.GetInt("highscore").ToString("N0");
		}
		else 
		{
			m_highscoreLabel.enabled = false;

			Renderer highscoreRenderer = (Renderer)m_highscoreText.GetComponent(typeof(Renderer));

			highscoreRenderer.enabled = false;
		}
		
		if (Application.isWebPlayer) 
		{
			m_quitButton.gameObject.active = false;
		}
		
		if (Application.internetReachability == NetworkReachability.NotReachable) 
		{
			m_leaderboardButton.gameObject.active = false;
		}
	}
	
	public virtual void DeletePlayerPrefs()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("ver", s_version);

		m_highscoreLabel.enabled = false;

		Renderer highscoreRenderer = (Renderer)m_highscoreText.GetComponent(typeof(Renderer));

		highscoreRenderer.enabled = false;
	}
	
	public virtual IEnumerator RefreshHighScore()
	{
		yield return new WaitForSeconds(0.5f);
		
		m_highscoreLabel.enabled = true;

		Renderer highscoreRenderer = (Renderer)m_highscoreText.GetComponent(typeof(Renderer));

		highscoreRenderer.enabled = true;

		TextMesh highscoreTextMesh = (TextMesh)m_highscoreText.GetComponent(typeof(TextMesh));

		highscoreTextMesh.text = PlayerPrefs.GetInt("highscore").ToString("N0");
	}
	
	public virtual void Update()
	{
		if (m_gameStart) 
		{
			// MoveTowards by deltaTime lowers the volume by at most 1 per second, so full volume
			// fades out in one second.
			m_music.volume = Mathf.MoveTowards(m_music.volume, 0, Time.deltaTime);
		}
		
		if (m_streamingLoad) 
		{
			// Stream progress runs from 0 to 1 and is shown as a percentage.
			m_loadingText.text = "loading " + (Application.GetStreamProgressForLevel("main") * 100) + "%";
			if (Application.CanStreamedLevelBeLoaded("main")) 
			{
				Application.LoadLevel("main");
			}
		}
	}
	
	public virtual IEnumerator GameStart()
	{
		m_gameStart = true;
		m_fader.Play();

		// The one-second wait lets the fader animation play before the level loads.
		yield return new WaitForSeconds(1);
		
		if (Application.CanStreamedLevelBeLoaded("main")) 
		{
			Application.LoadLevel("main");
		}
		else 
		{
			m_loadingText.gameObject.active = true;
			m_streamingLoad = true;
		}
	}
}
