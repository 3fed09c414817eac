/*
 * Shows and sets one saved volume, sfx or music, as a ten-step text bar. A click on the collider
 * maps the hit's local x to a volume from 0 to 1. That volume is applied to the optional
 * AudioSource, saved in PlayerPrefs, and redrawn as the bar.
 */
using System;
using UnityEngine;

[Serializable]
public class volumeControlScript : MonoBehaviour
{
	public volumeControlScript()
	{
		m_volumeType = volumeType.sfx;
	}
	
	public volumeType m_volumeType;
	
	public AudioSource m_source;
	
	public virtual void Start()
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
		// Falls back to full volume when nothing has been saved yet.
		float startVol = PlayerPrefs.GetFloat(typePref, 1.0f);
		string volVisual = null;
		for (int i = 0; i < 10; i++)
		{
			// Filled steps show as "i" and the rest as dots. For example, 0.55 floors to 5, giving
			// five "i" and five dots.
			if (i >= Mathf.FloorToInt(startVol * 10.0f))
			{
				volVisual = volVisual + ". ";
			}
			else
			{
				volVisual = volVisual + "i ";
			}
		}
		((TextMesh)GetComponent(typeof(TextMesh))).text = volVisual;
	}
	
	public virtual void OnMouseDown()
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (collider.Raycast(ray, out hit, 100f))
		{
			// A local x of -0.2 maps to 0 and 1.8 maps to 1, clamped at both ends. An x of 0.8
			// gives 0.5.
			float newVolume = Mathf.InverseLerp(-0.2f, 1.8f, transform.InverseTransformPoint(hit.point).x);
			// Values below 0.1 snap to zero, so the low end of the bar means silence.
			if (newVolume < 0.1f)
			{
				newVolume = 0;
			}
			if (m_source)
			{
				if (newVolume == 0)
				{
					m_source.mute = true;
				}
				else
				{
					m_source.mute = false;
				}
				m_source.volume = newVolume;
			}
			string typePref = null;
			if (m_volumeType == volumeType.sfx)
			{
				typePref = "volumeSfx";
				if (m_source)
				{
					// Restarting the sfx source plays its clip at the newly chosen level.
					m_source.Stop();
					m_source.Play();
				}
			}
			else if (m_volumeType == volumeType.music)
			{
				typePref = "volumeMusic";
				// Music is started only when it is stopped and now audible, so a track that is
				// already playing is not restarted.
				if (m_source && !m_source.isPlaying && newVolume > 0)
				{
					m_source.Play();
				}
			}
			PlayerPrefs.SetFloat(typePref, newVolume);
			string volVisual = null;
			for (int i = 0; i < 10; i++)
			{
				if (i >= Mathf.FloorToInt(newVolume * 10.0f))
				{
					volVisual = volVisual + ". ";
				}
				else
				{
					volVisual = volVisual + "i ";
				}
			}
			((TextMesh)GetComponent(typeof(TextMesh))).text = volVisual;
		}
	}
}
