using UnityEngine;
using System.Collections;

[System.Serializable]
public class enemyBaseScript : MonoBehaviour {

	/// <summary>
	/// Shared by every enemy instance; the first enemy to run Start fills these in and later ones
	/// reuse them, so the tagged objects must exist before any enemy spawns.
	/// </summary>
	static protected gameManagerScript s_gameManager;
	static protected ParticleEmitter s_particleSplat;	//particle effect for crawling/ball breaking
	static protected ParticleEmitter s_particleShadow;	//light shadow scripts
	
	public	Transform	m_eggPrefab;	//appears when spawning, destroyed when spawned in
	public 	Animation 	m_anim;			//animation
	
	public		int		m_hitpoints		=1;			//hp of enemy
	public		int		m_score			=50;		//score when enemy dies
	public		float	m_turnSpeed		=1;			//speed of turning towards targetted player
	public		float	m_moveSpeed		=2;			//move speed of enemy
	protected	float	m_currentMoveSpeed;			//current move speed of enemy

	public		AudioClip	m_spawnSound;	//play when spawned in
	public		AudioClip	m_hitSound;		//play when hit
	public		AudioClip	m_deathSound;	//play when killed
	public		Transform	m_deathPrefab;	//appears when killed

	public		float		m_shadowSize		=2;			//size of shadow
	
	protected	bool		m_dangerous;					//whether the enemy can kill the player by hitting them
	
	//Start
	//Called by Monobehaviour when spawned in
	public virtual void Start () {
		// Each lookup runs only while the static is unset, so a destroyed manager or emitter is
		// looked up again by the next enemy that starts.
		if (!s_gameManager)
			s_gameManager	=(gameManagerScript)GameObject.FindGameObjectWithTag("GameManager").GetComponent(typeof(gameManagerScript));	//find the gamemanager

		if (!s_particleSplat)
			s_particleSplat	=(ParticleEmitter)GameObject.FindGameObjectWithTag("particleSplat").GetComponent(typeof(ParticleEmitter));
			
		if (!s_particleShadow)
			s_particleShadow=(ParticleEmitter)GameObject.FindGameObjectWithTag("particleShadowSpot").GetComponent(typeof(ParticleEmitter));

		StartCoroutine (Spawn ());
	}

	//Spawn
	//Spawn Coroutine
	//If we are an enemy, we use m_eggPrefab to prepare for spawning
	public virtual IEnumerator Spawn(){
		// Kinematic while buried, so physics cannot push the enemy and the chase Update loops,
		// which skip kinematic bodies, stay idle.
		rigidbody.isKinematic	=true;
		Instantiate (m_eggPrefab,transform.position,transform.rotation);
		// Sits five units below the floor for half a second while the egg shows, then pops up to
		// ground height.
		transform.position		=new Vector3(transform.position.x,-5.0f,transform.position.z);
		yield return new	WaitForSeconds(0.5f);
		transform.position		=new Vector3(transform.position.x,0.0f,transform.position.z);
		yield return new	WaitForSeconds(0.5f);
		// Only after the full second does the enemy move under physics and count as able to kill
		// the player.
		rigidbody.isKinematic	=false;
		m_dangerous			=true;

		PlayAudioClip(m_spawnSound,transform.position+new Vector3(0,0.5f,0));
	}
	
	//Update
	//Called by Monobehaviour every frame
	public virtual void Update () {
	}

	public virtual void LateUpdate(){
		// Draws no shadow while buried at y of minus five; one particle is emitted each frame at
		// its ground position.
		if (transform.position.y>-0.1f)
			s_particleShadow.Emit (new Vector3(transform.position.x,0.01f,transform.position.z),Vector3.zero,m_shadowSize,1.0f,new Color(1,1,1,0.35f));
	}

	//HitEnemySplash
	//Process damage on enemy, defaults to HitEnemy()
	public virtual bool HitEnemySplash(int _damage,Vector3 _impactPoint){
		return HitEnemy(_damage,_impactPoint);
	}

	//HitEnemy
	//Process damage on enemy
	//If enemy has 0 hp, calls Die
	//_impactPoint = location of contact between enemy and hitting object
	public virtual bool HitEnemy(int _damage,Vector3 _impactPoint){
		//particles
		//spawn particles on area of impact
		Vector3	impactDirection=(_impactPoint-transform.position).normalized;
		// Four particles, i from 1 to 4: speed rises as 2.5, 5, 7.5, 10 along the impact direction
		// while size falls 1.1, 0.9, 0.7, 0.5.
		for(int i=1;i<5;i++)
			s_particleSplat.Emit(transform.position+new Vector3(0,0.5f,0),
			                                            impactDirection*i*2.5f+
			                                            rigidbody.velocity*0.25f,
			                                            0.3f+(5.0f-i)*0.2f,
			                                            Random.Range(1.0f,1.5f),
			                                            Color.white,
			                                            Random.Range(0,360.0f),
			                                            Random.Range(-90.0f,90.0f));	//radial burst of particles

		//Damage
		if (m_hitpoints>0){//alive
			// Damage is applied only while hit points are above zero, so hits after death change
			// nothing; an overkill can leave them negative.
			m_hitpoints	-=_damage;

			if (m_hitpoints<=0){//if this is a killing blow
				Die();
			}else{//not a killing blow
				//play animation
				if (m_anim){
					// Rewind restarts the flinch even if it is already playing, so rapid hits each
					// show a fresh flinch.
					m_anim.Rewind("flinch");
					m_anim.CrossFade("flinch",0.1f);
				}

				//play hit sound
				PlayAudioClip(m_hitSound ,transform.position+new Vector3(0,0.5f,0));
			}
		}

		// True means the hit landed; callers can treat false as reflected.
		return true;
	}

	//Die
	//Kills and destroys the enemy
	public virtual void Die(){
		s_gameManager.ScoreUpdate(m_score);	//update score

		if (m_deathPrefab)//spawn death prefab
			Instantiate(m_deathPrefab,transform.position,transform.rotation);

		//play death sound
		PlayAudioClip(m_deathSound ,transform.position+new Vector3(0,0.5f,0));

		// Score, death prefab and sound all come before Destroy, which takes effect at the end of
		// the frame.
		Destroy(gameObject);//destroy gameobject
	}

	//PlayAudioClip
	//Play a 3D audio clip at a position, automaticly destroys itself, controls audio sources at the source
	public virtual void	PlayAudioClip(AudioClip clip, Vector3 position) {
		// A saved volume of zero skips creating the audio object entirely.
		float volume	=PlayerPrefs.GetFloat("volumeSfx",1);
		if (volume!=0){
			GameObject go 					=new GameObject ("One shot audio");
			go.transform.position			=position;
			AudioSource source				=(AudioSource)go.AddComponent (typeof(AudioSource));
			source.clip						=clip;
			source.volume					=volume;
			source.minDistance				=10.0f;
			source.Play ();
			// The temporary object lives exactly as long as the clip; clip must not be null here.
			Destroy (go, clip.length);
		}
	}
}
