/*
 * On Awake, scales this object's AudioSource volume by the saved sfx or music level, and mutes it
 * when the saved level is exactly zero.
 */
using System;
using UnityEngine;

[Serializable]
public class volumeSetterScript : MonoBehaviour
{
	public volumeSetterScript()
	{
		m_volumeType = volumeType.sfx;
	}
	
	public volumeType m_volumeType;
	
	public virtual void Awake()
	{
		string typePref = null;
		if (m_volumeType == volumeType.sfx)
		{
			typePref = "volumeSfx";
		}
		else if (m_volumeType == volumeType.music)
		{
			typePref = "volumeMusic";
		}
		float newVolume = PlayerPrefs.GetFloat(typePref, 1.0f);
		if (newVolume == 0)
		{
			audio.mute = true;
		}
		else
		{
			// Multiplies instead of assigning, so the volume set on the component stays the
			// maximum.
			audio.volume = audio.volume * newVolume;
		}
	}
}
