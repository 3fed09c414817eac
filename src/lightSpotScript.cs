/*
 * Each frame emits one particle from a shared emitter at the object's horizontal position, 0.01
 * above the ground, to draw a light spot, except while the object is at or below -0.1.
 */
using UnityEngine;

[System.Serializable]
public class lightSpotScript : MonoBehaviour 
{
	public float m_lightSize = 1f;
	public Color m_lightColour;

	[System.NonSerialized]
	static ParticleEmitter s_particleLight;
	
	public virtual void Start()
	{
		if (!s_particleLight) 
		{
			s_particleLight = (ParticleEmitter)GameObject.FindGameObjectWithTag("particleLightSpot").GetComponent(typeof(ParticleEmitter));
		}
	}
	
	public virtual void LateUpdate()
	{
		if (transform.position.y <= -0.1f) 
		{
			return;
		}
		
		s_particleLight.Emit(new Vector3(transform.position.x, 0.01f, transform.position.z), Vector3.zero, m_lightSize, 1.0F, m_lightColour);
	}
}
