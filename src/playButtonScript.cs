/*
 * A click switches every listed menu button to start the game directly.
 */
using UnityEngine;

[System.Serializable]
public class playButtonScript : MonoBehaviour 
{
	public mainMenuButtonScript[] m_nameButtons;

	public virtual void OnMouseDown()
	{
		foreach (mainMenuButtonScript nameButton in m_nameButtons) 
		{
			nameButton.m_mainMenuType = menuButtonType.start;
		}
	}
}
