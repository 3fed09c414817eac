/*
 * A click asks the linked leaderboard to seek to m_seekIndex and, when the sound-effect volume is
 * above zero, restarts the click sound at that volume.
 */
using UnityEngine;

[System.Serializable]
public class leaderboardSeekScript : MonoBehaviour 
{
	public leaderboardNodeScript m_leaderboardNodeScript;
	
	public int m_seekIndex;
	
	public AudioSource m_audioSource;

	public virtual void OnMouseDown()
	{
		m_leaderboardNodeScript.Seek(m_seekIndex);
		
		if (PlayerPrefs.GetFloat("volumeSfx", 1) > 0) 
		{
			m_audioSource.volume = PlayerPrefs.GetFloat("volumeSfx", 1.0F);
			
			m_audioSource.Stop();
			m_audioSource.Play();
		}
	}
}
