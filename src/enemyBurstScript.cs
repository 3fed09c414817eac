using UnityEngine;
using System.Collections;

[System.Serializable]
public class enemyBurstScript : enemyBaseScript {
	
	public		Transform		m_burstPrefab;		//appears when burst, relatively uninteresting
	public		AudioClip		m_burstSound;		//play when firing
	/// <summary>
	/// Set partway through Spawn, so the timer and effects start only once the enemy has surfaced.
	/// </summary>
	bool	m_active;	//burst timer is running
	public		float			m_burstDelay		=5;						//delay between bursts
	public		float			m_flinchDelay		=0.25f;					//minimum time left before burst after being hit
	float	m_burstTimer;	//time till next burst
	
	public		Renderer		m_mesh;				//renderer for rim color fx
	public		Color			m_rimStart;			//rim color at start of timer
	public		Color			m_rimEnd;			//rim color at end of timer
	public		float			m_lightStart		=1;			//intensity of light effect at start
	public		float			m_lightEnd			=3;			//intensity of light effect at end of timer
	
	public		int				m_projectileCount	=6;						//number of spikes
	public		Transform		m_projectilePrefab;						//spike projectile prefab

	//called by unity when spawned in
	public override void Start () {
		base.Start();

		//burst flinch animation
		if (m_anim){
			// Additive on a higher layer lets the flinch play on top of the idle pose that Update
			// scrubs by hand.
			m_anim["flinch"].layer		=2;
			m_anim["flinch"].blendMode	=AnimationBlendMode.Additive;
		}

		//warmup for first burst
		m_burstTimer	=m_burstDelay;
	}

	//Spawn
	//Spawn Coroutine
	//If we are an enemy, we use m_eggPrefab to prepare for spawning
	public override IEnumerator Spawn(){
		Instantiate (m_eggPrefab,transform.position,transform.rotation);
		
		// Idle speed is zero because Update drives its normalized time from the burst timer
		// instead of letting it play.
		m_anim.Play("idle");
		m_anim["idle"].speed	=0;
		
		transform.position		=new Vector3(transform.position.x,-5.0f,transform.position.z);
		yield return new	WaitForSeconds(0.5f);
		transform.position		=new Vector3(transform.position.x,0.0f,transform.position.z);
		

		// Unlike the base spawn, the rigidbody is never made kinematic and m_active is set half a
		// second before the enemy turns dangerous.
		m_active	=true;
		yield return new	WaitForSeconds(0.5f);
		m_dangerous			=true;

		PlayAudioClip(m_spawnSound ,transform.position+new Vector3(0,0.5f,0));
	}

	//Update
	//Called by Monobehaviour every frame
	//Updates effect
	//Fires burst
	public override void Update () {
		base.Update();

		if (m_active && Time.timeScale!=0){
			if (m_dangerous){
				GameObject	player;

				player	=GameObject.FindWithTag("Player");
				// Contact kill distance is 0.45 from a point half a unit above the enemy's origin.
				if (player && Vector3.Distance(transform.position+Vector3.up*0.5f,player.transform.position)<0.45f)
					player.SendMessage("DeathFlag");
			}

			//update timer
			m_burstTimer	-=Time.deltaTime;

			//process effect on rim
			m_mesh.material.SetColor("_RimColor",Color.Lerp(m_rimStart,m_rimEnd,Mathf.InverseLerp(m_burstDelay,0,m_burstTimer)));
			
			//process idle animation
			m_anim["idle"].normalizedTime	=Mathf.InverseLerp(m_burstDelay,0,m_burstTimer);
			
			//process effect on light
			((lightSpotScript)GetComponent(typeof(lightSpotScript))).m_lightSize=Mathf.Lerp(m_lightStart,m_lightEnd,Mathf.InverseLerp(m_burstDelay,0,m_burstTimer));

			//burst?
			if (m_burstTimer<0)
				Fire();
		}
	}
	
	//HitEnemy
	//Process damage on enemy
	//If enemy has 0 hp, calls Die
	//_impactPoint = location of contact between enemy and hitting object
	//Burst delays the next burst by at least the flinch delay
	public override bool HitEnemy(int _damage,Vector3 _impactPoint){
		// A hit never shortens the countdown; with 5 seconds delay and 0.25 flinch, a timer at 0.1
		// is raised to 0.25, one at 3 stays at 3.
		m_burstTimer	=Mathf.Max(m_burstTimer,m_flinchDelay);
		return base.HitEnemy(_damage,_impactPoint);
	}
	
	//Fire
	//Release spike burst
	public virtual void Fire(){
		//burst prefab
		if (m_burstPrefab)
			Instantiate(m_burstPrefab,transform.position,transform.rotation);
		
		//play burst sound
		PlayAudioClip(m_burstSound ,transform.position+new Vector3(0,0.5f,0));
		
		
		//spawn spikes
		float	angleStep	=360.0f/m_projectileCount;
		// Spikes are evenly spaced around the enemy's facing; with six, every 60 degrees. A count
		// of zero gives no spikes yet still destroys the enemy.
		for(int i=0;i<m_projectileCount;i++)
			Instantiate(m_projectilePrefab,transform.position,transform.rotation*Quaternion.Euler(0,i*angleStep,0));
		
		//destroy self
		Destroy(gameObject);
	}
}
