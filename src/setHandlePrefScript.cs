/*
 * A click on this object passes its fixed m_value flag to the handle entry's UpdateName.
 */
using System;
using UnityEngine;

[Serializable]
public class setHandlePrefScript : MonoBehaviour
{
	public handleEntryScript m_handleEntryScript;
	
	public bool m_value;
	
	public virtual void OnMouseDown()
	{
		m_handleEntryScript.UpdateName(m_value);
	}
}
