/*
 * Clicking this object reopens the linked handle entry's keyboard.
 */
using UnityEngine;

[System.Serializable]
public class handleOpenKeyboardScript : MonoBehaviour  {
	public handleEntryScript m_handleEntryScript;
	
	
	public virtual void  OnMouseDown (){
		m_handleEntryScript.OpenKeyboard();
	}
}
