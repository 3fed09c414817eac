using System;
using Boo.Lang;
using UnityEngine;

/// <summary>
/// Clicking applies the fixed m_value to the handle entry's name option.
/// </summary>
[Serializable]
public class setHandlePrefScript : UnityEngine.MonoBehaviour
{
	public handleEntryScript m_handleEntryScript;
	
	public bool m_value;
	
	public virtual void OnMouseDown()
	{
		m_handleEntryScript.UpdateName(m_value);
	}
}
