using UnityEngine;
using System.Collections;

[System.Serializable]
public class enemySuicideScript : enemyBaseScript {

	//called by unity when spawned in
	public override void Start () {
		base.Start();

		if (m_anim)
			m_anim["run"].layer		=1;
	}

	//Update
	//Called by Monobehaviour every frame
	//Seeks out and moves towards player
	public override void	Update () {
		base.Update();

		//move
		if (!rigidbody.isKinematic && Time.timeScale!=0){
			GameObject	player	=GameObject.FindWithTag("Player");
			if (player){
				Quaternion desiredRotation	=Quaternion.LookRotation(new Vector3(player.transform.position.x-transform.position.x,0,player.transform.position.z-transform.position.z));
				if (Time.deltaTime>0)
					transform.rotation=Quaternion.RotateTowards(transform.rotation,desiredRotation,Time.deltaTime*m_turnSpeed);
				
				// Same turn-then-charge speed rule as the melee enemy: full speed facing the
				// player, none at 45 degrees or more off.
				m_currentMoveSpeed	=Mathf.Lerp(m_currentMoveSpeed,Mathf.Lerp(m_moveSpeed,0,Mathf.InverseLerp(0,45.0f,Quaternion.Angle(transform.rotation,desiredRotation))),Time.deltaTime);
				
				//if near player, enemy dies
				if (Vector3.Distance(transform.position,player.transform.position)<1.5f)
					Die();
			}else{
				m_currentMoveSpeed	=Mathf.Lerp(m_currentMoveSpeed,0,Time.deltaTime);
			}
			rigidbody.velocity	=transform.TransformDirection(Vector3.forward)*m_currentMoveSpeed;
		}
		//Process animation
		if (m_anim){
			if (m_currentMoveSpeed>0)
				m_anim["run"].enabled	=true;
			
			m_anim["run"].weight	=Mathf.InverseLerp(0,m_moveSpeed,m_currentMoveSpeed);
		}
	}

	//HitEnemySplash
	//Processes damage for incoming splash damage
	//Since this enemy dies on damage, it does not process knockback
	public override bool HitEnemySplash(int _damage,Vector3 _impactPoint){
		// Splash kills wait 0.133 seconds, so chained explosions ripple outward instead of all
		// going off in one frame.
		if (m_hitpoints>0){//alive

			m_hitpoints	-=_damage;
			if (m_hitpoints<=0){//if this is a killing blow
				StartCoroutine(DelayDie());
			}
		}

		return true;
	}

	//HitEnemy
	//Process damage on enemy
	//If enemy has 0 hp, calls Die
	//_impactPoint = location of contact between enemy and hitting object
	//Suicide enemies cannot flinch or knockback
	public override bool HitEnemy(int _damage,Vector3 _impactPoint){
		if (m_hitpoints>0){//alive
			m_hitpoints	-=_damage;
			if (m_hitpoints<=0){//if this is a killing blow
				Die();
			}
		}
		
		return true;
	}

	//DelayDie Coroutine
	//Wait for brief delay, then call Die
	public virtual IEnumerator DelayDie(){
		yield return new WaitForSeconds(0.133f);
		Die();
	}

	//Die
	//Kills and destroys the enemy
	//Suicide enemies cause additional effects and splash damage
	public override void	Die(){
		GameObject	player	=GameObject.FindWithTag("Player");
		// Kills the player within 2 units, wider than the 1.5 units that triggers the explosion.
		if (player && Vector3.Distance(transform.position,player.transform.position)<2.0f){
			player.SendMessage("DeathFlag");
		}

		GameObject	e;
		GameObject[]	enemies	=GameObject.FindGameObjectsWithTag("enemy");
		int				i;
		for(i=0;i<enemies.Length;i++){
			e	=enemies[i];
			// Every other enemy within 3 units takes 1 splash damage; suicide neighbours may then
			// explode in turn.
			if (e!=gameObject && Vector3.Distance(transform.position,e.transform.position)<3){
				((enemyBaseScript)e.GetComponent(typeof(enemyBaseScript))).HitEnemySplash(1,transform.position);
			}
		}

		DeathDust();	//big burst of particles

		base.Die();
	}

	//DeathDust
	//Spawn burst of particles on narrow radius
	public virtual void	DeathDust(){
		// 90 steps of 4 degrees make a full ring, placed 2 units out and flung outward at 5 with
		// an upward lift of 2 to 4.
		float	angleStep	=4.0f;	//increments of 4 degrees
		int		particles	=90;
		int		i;
		for(i=0;i<particles;i++){
			Vector3	particleVelocity	=new Vector3(-Mathf.Sin(angleStep*i*Mathf.Deg2Rad),0,-Mathf.Cos(angleStep*i*Mathf.Deg2Rad));
			s_particleSplat.Emit(						new Vector3(transform.position.x,0,transform.position.z)+particleVelocity*2,
			                                            particleVelocity*5+new Vector3(0,Random.Range(2.0f,4.0f),0),
			                                            Random.Range(0.15f,0.35f),
			                                            Random.Range(0.5f,1.0f),
			                                            Color.white,
			                                            Random.Range(0,360.0f),
			                                            Random.Range(-45.0f,45.0f));
		}
	}
}
