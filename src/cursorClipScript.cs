using UnityEngine;

[System.Serializable]
public class cursorClipScript : MonoBehaviour 
{
	/// <summary>
	/// The game manager sends ClipOn when play runs and ClipOff when it stops.
	/// </summary>
	public virtual void ClipOn()
	{
		Screen.showCursor = false;
	}
	
	public virtual void ClipOff()
	{
		Screen.showCursor = true;
	}
}
