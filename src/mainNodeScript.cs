/*
 * When the main node activates, the play button is set to start the game directly if a handle is
 * stored or the device is offline, and otherwise to transition to another node.
 */
using UnityEngine;

[System.Serializable]
public class mainNodeScript : MonoBehaviour 
{
	public mainMenuButtonScript m_playButton;
	
	public virtual void Activate(bool _value)
	{
		if (_value) 
		{
			if (PlayerPrefs.HasKey("handle") || Application.internetReachability == NetworkReachability.NotReachable) 
			{
				m_playButton.m_mainMenuType = menuButtonType.start;
			}
			else 
			{
				m_playButton.m_mainMenuType = menuButtonType.transition;
			}
		}
	}
}
