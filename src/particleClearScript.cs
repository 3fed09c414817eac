/*
 * Clears every particle on this object's emitter each frame.
 */
using UnityEngine;

[System.Serializable]
public class particleClearScript : MonoBehaviour 
{
	public virtual void Update()
	{
		particleEmitter.ClearParticles();
	}
}
