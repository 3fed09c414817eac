/*
 * A click pauses or unpauses through the tagged game manager, depending on whether time is
 * stopped, and then tells the avatar to cancel and ignore its projectile.
 */
using UnityEngine;

[System.Serializable]
public class pauseButtonScript : MonoBehaviour 
{
	public avatarScript m_avatarScript;
	
	public virtual void OnMouseDown()
	{
		if (Time.timeScale != 0) 
		{
			((gameManagerScript)GameObject.FindGameObjectWithTag("GameManager").GetComponent(typeof(gameManagerScript))).Pause();
		}
		else 
		{
			((gameManagerScript)GameObject.FindGameObjectWithTag("GameManager").GetComponent(typeof(gameManagerScript))).Unpause();
		}
		
		m_avatarScript.CancelProjectile();
		m_avatarScript.IgnoreProjectile();
	}
}
