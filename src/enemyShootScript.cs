using UnityEngine;
using System.Collections;

[System.Serializable]
public class enemyShootScript : enemyBaseScript {

	protected	float	m_rotDirection;							//whether the enemy rotates clockwise or counterclockwise around the player
	protected	float	m_orbitSize;							//distance from player the enemy orbits
	
	public		float		m_fireTimerMin		=1;					//shortest amount of time the enemy must stay in place before firing
	public		float		m_fireTimerMax		=3;					//longest amount of time the enemy must stay in place before firing
	protected	float		m_fireCountdown;						//time till next fire, actual value based from m_fireTimerMin and m_fireTimerMax
	protected	bool		m_firing;								//whether the enemy is already firing
	public		float		m_fireCooldown		=0.25f;				//time after fire is complete before the next one
	public		float		m_fireDelay			=0.1f;				//animation duration before the projectile spawns
	public		Transform	m_projectilePrefab;						//the prefab that spawns after the fire animation is complete

	//called by unity when spawned in
	public override void Start () {
		base.Start();
		
		//projectile spawn animation
		if (m_anim){
			m_anim["attack"].layer		=1;
			m_anim["flinch"].layer		=2;
		}

		//use half an orbit spin direction and size
		if (Random.value>0.5f){
			m_rotDirection	=45;
			m_orbitSize		=4.5f;
		}else{
			m_rotDirection	=-45;
			m_orbitSize		=6.0f;
		}
	
		//warmup countdown for first fire
		m_fireCountdown		=Random.Range(m_fireTimerMin,m_fireTimerMax);
	}

	//Update
	//Called by Monobehaviour every frame
	//We check for player
	//Turn towards player
	//Controls movement around the player like a satellite
	//We countdown, then fire (begin fire coroutine)
	//If firing, we do not move
	public override void	Update () {
		base.Update();

		//move
		if (!rigidbody.isKinematic && Time.timeScale!=0){
			Vector3		glideTargetDirection	=Vector3.zero;

			GameObject	player	=GameObject.FindWithTag("Player");
			if (player){
				glideTargetDirection	=new Vector3(transform.position.x-player.transform.position.x,
				                                     0,
				                                     transform.position.z-player.transform.position.z).normalized;	//direction from the player to the enemy
				
				Quaternion	rotation			=Quaternion.AngleAxis(m_rotDirection,Vector3.up);
				// Rotating the player-to-enemy direction 45 degrees before scaling places the
				// target ahead along the orbit, so chasing it circles the player.
				glideTargetDirection			=rotation*glideTargetDirection*m_orbitSize;	//rotate target left/right and scale on plane

				glideTargetDirection			=new Vector3(player.transform.position.x,0,player.transform.position.z)+glideTargetDirection;//set world position, so it revolves around the player

				Quaternion	desiredRotation	=Quaternion.LookRotation(new Vector3(player.transform.position.x-transform.position.x,0,player.transform.position.z-transform.position.z));//always face player
				if (Time.deltaTime>0)
					transform.rotation=Quaternion.RotateTowards(transform.rotation,desiredRotation,Time.deltaTime*m_turnSpeed);
				
				//movement countdown, fire if countdown is finished
				m_fireCountdown	=Mathf.Max(0,m_fireCountdown-Time.deltaTime);
				// The countdown holds at zero, so Fire starts only once per cycle while m_firing
				// is set.
				if (!m_firing && m_fireCountdown==0)
					StartCoroutine(Fire());

				//stop if we're firing, otherwise move normally
				if (!m_firing)
					m_currentMoveSpeed	=Mathf.Lerp(m_currentMoveSpeed,m_moveSpeed,Time.deltaTime);
			}else{
				m_currentMoveSpeed	=Mathf.Lerp(m_currentMoveSpeed,0,Time.deltaTime);
			}
			// With no player the target is the world origin, but speed eases to zero so the enemy
			// settles.
			rigidbody.velocity	=(glideTargetDirection-transform.position).normalized*m_currentMoveSpeed;	//set target
		}

		//sfx volume
		audio.volume=m_currentMoveSpeed/m_moveSpeed*PlayerPrefs.GetFloat("volumeSfx",1);	//obtains sfx volume from playerpref, sets volume ot velocity
	}


	//Fire
	//Fire Coroutine
	//Play animation, startup delay, spawn projectile, finish animation, cooldown
	public virtual IEnumerator Fire (){	//IEnumerator is a Corouitine, to pause execution of this script for a certain time	
		m_firing					=true;
		// Stops instantly; Update also leaves speed untouched while firing.
		m_currentMoveSpeed			=0;
		
		//animation
		m_anim.Rewind("attack");
		m_anim.CrossFade("attack",0.1f);
		
		//fire after delay
		yield return new WaitForSeconds(m_fireDelay);
		Instantiate(m_projectilePrefab,transform.position,transform.rotation);
		
		//cooldown
		yield return new WaitForSeconds(m_fireCooldown-m_fireDelay);
		
		// A new random wait is drawn only after the cooldown ends, giving each cycle a fresh pause
		// between the min and max.
		m_fireCountdown	=Random.Range(m_fireTimerMin,m_fireTimerMax);
		m_firing				=false;
	}
}
