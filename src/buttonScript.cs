using UnityEngine;

[System.Serializable]
public class buttonScript : MonoBehaviour 
{
	/// <summary>
	/// 0 resumes the paused game, 1 plays again, 2 goes back to the menu.
	/// </summary>
	public int m_menuID;
	
	public virtual void OnMouseDown()
	{
		switch (m_menuID) 
		{
		case 0:
			((gameManagerScript)GameObject.FindGameObjectWithTag("GameManager").GetComponent(typeof(gameManagerScript))).Unpause();
			break;
		case 1:
			Application.LoadLevel("main");
			break;
		case 2:
			Application.LoadLevel("menu");
			break;
		}
	}
}
