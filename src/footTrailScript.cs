/*
 * Leaves a trail of particles behind a moving object. Start picks one shared emitter, found by
 * tag, for the chosen particle type. Update then fills the ground covered since the last emission
 * with evenly spaced particles of random size, lifetime and spin.
 */
using UnityEngine;

[System.Serializable]
public class footTrailScript : MonoBehaviour  {
	public ParticleType m_particleType = ParticleType.dust;
	public float m_distance = 0.01f;
	public float m_sizeMin = 0.15f;
	public float m_sizeMax = 0.25f;
	public float m_energyMin = 0.5f;
	public float m_energyMax = 0.75f;
	
	private ParticleEmitter m_particleEmitter;
	private Vector3 m_lastPosition;
	

	/// <summary>
	/// Exactly one of the three tags is looked up, so the matching tagged object must exist in the
	/// scene before this runs.
	/// </summary>
	public virtual void Start () {
		switch (m_particleType)
		{
		case ParticleType.dust:
			m_particleEmitter = GameObject.FindGameObjectWithTag("particleDust").GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
			break;
		case ParticleType.splat:
			m_particleEmitter = GameObject.FindGameObjectWithTag("particleSplat").GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
			break;
		case ParticleType.hotSplat:
			m_particleEmitter = GameObject.FindGameObjectWithTag("particleHotSplat").GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
			break;
		}
		
		m_lastPosition = transform.position;
	}
	
	
	public virtual void Update () {
		float dist = Vector3.Distance(transform.position, m_lastPosition);
		// m_lastPosition only moves once the threshold is passed, so many small steps add up until
		// they cover m_distance.
		if (dist > m_distance)
		{
			// With m_distance 0.01 and dist 0.03, particleCount is 3 and the step is 1/3.
			// Particles land at 0, 1/3 and 2/3 of the way, starting at the old position.
			float particleProgress = m_distance / dist;
			int particleCount = Mathf.RoundToInt (dist / m_distance);
			for (int i = 0; i < particleCount; i ++)
				m_particleEmitter.Emit(Vector3.Lerp(m_lastPosition, transform.position, particleProgress * i), new Vector3(0,Random.Range(0.5f, 2f),0), Random.Range(m_sizeMin, m_sizeMax), Random.Range(m_energyMin, m_energyMax), Color.white, Random.Range(0f, 360f), Random.Range(-45f, 45f));
			
			m_lastPosition = transform.position;
		}
	}
}
