/*
 * Clicking moves the linked leaderboard node's index by m_indexChange, 10 by default. It restarts
 * the click sound at the saved effects volume unless that volume is zero.
 */
using UnityEngine;

[System.Serializable]
public class leaderboardArrowScript : MonoBehaviour  {
	public leaderboardNodeScript m_leaderboardNodeScript;
	public int m_indexChange = 10;
	
	public AudioSource m_audioSource;


	public virtual void  OnMouseDown (){
		m_leaderboardNodeScript.ChangeIndex(m_indexChange);
		if (PlayerPrefs.GetFloat("volumeSfx", 1) > 0)
		{
			m_audioSource.volume = PlayerPrefs.GetFloat("volumeSfx", 1);
			m_audioSource.Stop();
			m_audioSource.Play();
		}
	}
}
