/*
 * Fades a menu node's direct children in and out through their material alpha, and lets their
 * colliders take clicks only once fully faded in. Start makes every child transparent and
 * unclickable and can begin a fade-in. FadeIn sends PreActivate at once and Activate(true) after
 * its delay, while FadeOut disables colliders at once and sends Activate(false). Update then moves
 * the alpha toward the target at one unit per second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class menuNodeFaderScript : MonoBehaviour 
{
	public bool m_fadeInOnStart;
	public float m_fadeInDelay;
	
	float m_fadeValue;
	float m_fadeTarget;
	
	bool m_fadeActive;
	
	public virtual void Start()
	{
		// Enumerating a Transform visits direct children only; deeper descendants keep their own
		// alpha.
		foreach (Transform child in transform) 
		{
			Renderer rendererComponent = (Renderer)child.gameObject.GetComponent(typeof(Renderer));
			if (rendererComponent) 
			{
				Color color = rendererComponent.material.color;

				color.a = 0;

				rendererComponent.material.color = color;
			}

			Collider colliderComponent = (Collider)child.gameObject.GetComponent(typeof(Collider));
			if (colliderComponent) 
			{
				colliderComponent.enabled = false;
			}
		}
		
		if (m_fadeInOnStart) 
		{
			StartCoroutine(FadeIn(m_fadeInDelay));
		}
	}
	
	public virtual IEnumerator FadeIn(float _delay)
	{
		// PreActivate goes out before the delay, so a receiver such as the leaderboard node can
		// start loading during it.
		SendMessage("PreActivate", null, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(_delay);
		m_fadeTarget = 1;
		m_fadeActive = true;
		SendMessage("Activate", true, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void FadeOut()
	{
		m_fadeTarget = 0;
		m_fadeActive = true;
		
		foreach (Transform child in transform) 
		{	
			Collider colliderComponent = (Collider)child.gameObject.GetComponent(typeof(Collider));
			if (colliderComponent) 
			{
				colliderComponent.enabled = false;
			}
		}
		
		SendMessage("Activate", false, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Update()
	{
		if (m_fadeActive) 
		{
			m_fadeValue = Mathf.MoveTowards(m_fadeValue, m_fadeTarget, Time.deltaTime);
			if (m_fadeValue == m_fadeTarget) 
			{
				m_fadeActive = false;
			}
			
			foreach (Transform child in transform) 
			{
				Renderer rendererComponent = (Renderer)child.gameObject.GetComponent(typeof(Renderer));
				if (rendererComponent) 
				{
					Color color = rendererComponent.material.color;

					color.a = m_fadeValue;

					rendererComponent.material.color = color;
				}
				
				// Colliders come back only after a fade-in has finished, so children cannot be
				// clicked while half faded.
				if (!m_fadeActive && m_fadeTarget == 1) 
				{
					Collider colliderComponent = (Collider)child.gameObject.GetComponent(typeof(Collider));
					if (colliderComponent) 
					{
						colliderComponent.enabled = true;
					}
				}
			}
		}
	}
}
