/*
 * Both Start and Update are empty, so the component does nothing at run time.
 */
using UnityEngine;

[System.Serializable]
public class particleSpotScript : MonoBehaviour 
{
	public virtual void Start()
	{
	
	}

	public virtual void Update() 
	{
	
	}
}
