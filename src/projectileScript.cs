/*
 * Moves a projectile forward at m_speed each frame and sphere-casts ahead each physics step. A
 * non-enemy hit, or an enemy whose HitEnemy returns true, destroys it, with sparks only for a
 * non-enemy. Any other enemy hit sparks and reflects it in the horizontal plane. It is destroyed
 * on the sixth bounce or once it is more than 9.75 units from the origin.
 */
using UnityEngine;

[System.Serializable]
public class projectileScript : MonoBehaviour 
{
	public float m_speed = 20;
	
	public float m_hitRadius = 0.25f;
	
	int m_bounces;

	public virtual void Start()
	{
	
	}
	
	public virtual void Update()
	{
		transform.position = transform.position + transform.TransformDirection(Vector3.forward) * Time.deltaTime * m_speed;
	}

	public virtual void FixedUpdate()
	{
		Vector3 direction = transform.TransformDirection(Vector3.forward);
		
		RaycastHit hit;
		
		// The cast starts one radius behind the projectile and covers this frame's travel, so a
		// surface at the current position is still caught.
		if (Physics.SphereCast(transform.position - direction * m_hitRadius, m_hitRadius, direction, out hit, Time.deltaTime * m_speed)) 
		{
			if (!hit.transform.CompareTag("enemy") || ((enemyBaseScript)hit.transform.GetComponent(typeof(enemyBaseScript))).HitEnemy(1, transform.position - direction)) 
			{
				if (!hit.transform.CompareTag("enemy")) 
				{
					Spark(hit.normal);
				}
				
				Destroy(gameObject);
			}
			else 
			{
				Spark(hit.normal);
				
				m_bounces++;
				
				// The count passes 5 on the sixth bounce, which destroys the projectile.
				if (m_bounces > 5) 
				{
					Destroy(gameObject);
				}
				else 
				{
					Vector3 reflect = Vector3.Reflect(direction, hit.normal);
					
					// Dropping the y part keeps travel horizontal, and the two-radius step moves
					// the projectile clear of the surface before the next cast.
					transform.rotation = Quaternion.LookRotation(new Vector3(reflect.x, 0, reflect.z));
					
					transform.position = transform.position + reflect * m_hitRadius * 2;
				}
			}
		}
		
		if (transform.position.magnitude > 9.75f) 
		{
			Spark(-direction);
			
			Destroy(gameObject);
		}
	}
	
	public virtual void Spark(Vector3 _normal)
	{
		ParticleEmitter particleEmitter = (ParticleEmitter)GameObject.FindGameObjectWithTag("particleSpark").GetComponent(typeof(ParticleEmitter));
		
		for (int i = 0; i < 6; ++i) 
		{
			// Six sparks leave along the normal with random spread and upward lift, scaled by 5.
			particleEmitter.Emit(transform.position, (_normal + new Vector3(Random.Range(-0.75f, 0.75f), Random.Range(0, 1.5f), Random.Range(-0.75f, 0.75f))) * 5, 0.03f, Random.Range(0.25f, 0.5f), Color.white);
		}
	}
}
