using UnityEngine;

[System.Serializable]
public class enemyProjectileScript : MonoBehaviour {
	
	public	float	m_speed	=8;					//velocity of projectile
	public	Transform	m_splatPrefab;			//prefab of splat mark left after projectile hit ground, relatively unimportant

	//Update
	//Called by Monobehaviour every frame
	//Moves projectile forward
	public virtual void Update () {
		// Moves in Update at m_speed units per second along its facing.
		transform.position	+=transform.TransformDirection(Vector3.forward)*Time.deltaTime*m_speed;
	}

	//FixedUpdate
	//Called by Monobehaviour every physics timestep
	//Separate from Update()
	//Projectiles move so fast, that sometimes Update() misses detecting them if the framerate is slow
	//This also destroys the projectiles if they go off visible area
	public virtual void	FixedUpdate () {
		GameObject	player;
		player	=GameObject.FindWithTag("Player");
		// Player height is ignored; the projectile kills within 0.5 units on the ground plane and
		// is destroyed.
		if (player && Vector3.Distance(new Vector3(player.transform.position.x,0,player.transform.position.z),transform.position)<0.5f){
			player.SendMessage("DeathFlag");
			Die();
		}
		// Removed once 9.75 units from the world origin, treating the origin as the arena centre.
		else if (transform.position.magnitude>9.75f)
			Die();
	}
	
	//Die
	//Kills and destroys the enemy
	public virtual void	Die(){
		// m_splatPrefab must be assigned, since it is instantiated with no check.
		Instantiate(m_splatPrefab,transform.position+new Vector3(0,0.5f,0),Quaternion.identity);
		// No further step runs before the deferred destroy.
		enabled	=false;
		Destroy(gameObject);
	}
}
