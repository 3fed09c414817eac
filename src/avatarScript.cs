using UnityEngine;

[System.Serializable]
public class avatarScript : MonoBehaviour 
{
	public float m_moveSpeed = 5;
	public Transform m_projectilePrefab;
	
	bool m_aiming;
	bool m_ignoreProjectile;
	bool m_dead;
	
	public virtual Vector3 GetPosition()
	{
		return transform.position;
	}
	
	public virtual void CancelProjectile()
	{
		m_aiming = false;
	}
	
	/// <summary>
	/// Fire is ignored until it is released, so the tap that pressed a button is no shot.
	/// </summary>
	public virtual void IgnoreProjectile()
	{
		m_ignoreProjectile = true;
	}
	
	public virtual void Update()
	{
		if (m_ignoreProjectile) 
		{
			m_ignoreProjectile = !Input.GetButtonUp("Fire");
		}
		else if (!m_dead && Time.timeScale != 0) 
		{
			// Pressing Fire starts the aim; releasing it fires.
			if (Input.GetButtonDown("Fire")) 
			{
				m_aiming = true;
			}
			else if (m_aiming && Input.GetButtonUp("Fire")) 
			{
				m_aiming = false;
				Fire();
			}
		}
		
		if (!m_dead && Time.timeScale != 0) 
		{
			transform.position = transform.position + new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) * m_moveSpeed * Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Fires from half a unit above the player, level with the floor, toward the floor point under
	/// the mouse.
	/// </summary>
	public virtual void Fire()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		Vector3 target = ray.origin - ray.direction * (ray.origin.y / ray.direction.y);
		Vector3 start = transform.position + Vector3.up * 0.5f;
		
		Instantiate(m_projectilePrefab, start, Quaternion.LookRotation(new Vector3(target.x - start.x, 0, target.z - start.z)));
	}
	
	/// <summary>
	/// Only the first death counts: the player stops and the game manager ends the game.
	/// </summary>
	public virtual void DeathFlag()
	{
		if (m_dead) 
		{
			return;
		}
		m_dead = true;
		m_aiming = false;
		
		gameManagerScript gameManager = (gameManagerScript)GameObject.FindGameObjectWithTag("GameManager").GetComponent(typeof(gameManagerScript));
		gameManager.StartCoroutine(gameManager.GameOver());
	}
}
