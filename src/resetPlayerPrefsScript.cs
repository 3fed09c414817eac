/*
 * A click on this object's collider calls the main menu's DeletePlayerPrefs.
 */
using System;
using UnityEngine;

[Serializable]
public class resetPlayerPrefsScript : MonoBehaviour
{
	public mainMenuScript m_mainMenuScript;
	
	public virtual void OnMouseDown()
	{
		m_mainMenuScript.DeletePlayerPrefs();
	}
}
