using UnityEngine;

[System.Serializable]
public class enemyMeleeScript : enemyBaseScript {

	public		AudioClip	m_reflectSound;		//played when a hit is reflected by the enemy

	//called by unity when spawned in
	public override void Start () {
		base.Start();
		
		if (m_anim){
			// Run on layer 1 and flinch on layer 2, so the flinch overrides the run while it
			// plays.
			m_anim["run"].layer	=1;
			m_anim["flinch"].layer	=2;
		}
	}
	
	//Update
	//Called by Monobehaviour every frame
	//Seeks out and moves towards player
	public override void Update () {
		base.Update();

		// Does nothing while kinematic, which covers the buried phase of Spawn.
		if (!rigidbody.isKinematic && Time.timeScale!=0){
			GameObject	player	=GameObject.FindWithTag("Player");
			if (player){
				Quaternion desiredRotation	=Quaternion.LookRotation(new Vector3(player.transform.position.x-transform.position.x,0,player.transform.position.z-transform.position.z));
				if (Time.deltaTime>0)
					transform.rotation=Quaternion.RotateTowards(transform.rotation,desiredRotation,Time.deltaTime*m_turnSpeed);
				
				// Target speed is full when facing the player and drops to zero at 45 degrees or
				// more off, so the enemy turns before charging; Lerp by deltaTime eases toward it.
				m_currentMoveSpeed	=Mathf.Lerp(m_currentMoveSpeed,Mathf.Lerp(m_moveSpeed,0,Mathf.InverseLerp(0,45.0f,Quaternion.Angle(transform.rotation,desiredRotation))),Time.deltaTime);
			}else{
				m_currentMoveSpeed	=Mathf.Lerp(m_currentMoveSpeed,0,Time.deltaTime);
			}
			// Velocity always follows the current facing, not the direction to the player.
			rigidbody.velocity	=transform.TransformDirection(Vector3.forward)*m_currentMoveSpeed;
		}
		//Process animation
		if (m_anim){
			// Run is switched on once and then faded only through its weight, from 0 when stopped
			// up to 1 at m_moveSpeed.
			if (m_currentMoveSpeed>0)
				m_anim["run"].enabled	=true;
			
			m_anim["run"].weight	=Mathf.InverseLerp(0,m_moveSpeed,m_currentMoveSpeed);
		}
	}

	//HitEnemy
	//Process damage on enemy
	//If hit from the front, does not take damage, plays reflect sound
	public override bool HitEnemy(int _damage,Vector3 _impactPoint){
		Vector3		impactDirection	=_impactPoint-transform.position;
		// Flattened so impact height does not change the front-cone test.
		impactDirection.y	=0;

		// Hits within 45 degrees of forward, a 90 degree front arc, are blocked and do no damage.
		if (Vector3.Angle(transform.TransformDirection(Vector3.forward),impactDirection)<45.0f){
			PlayAudioClip(m_reflectSound ,transform.position+new Vector3(0,0.5f,0));//play reflect sound
			return false;
		}

		return base.HitEnemy(_damage,_impactPoint);
	}
}
