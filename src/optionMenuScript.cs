/*
 * When the options node activates, it shows the stored handle, or "[disabled]" when none is set,
 * and calls Start on each listed volume control again.
 */
using UnityEngine;

[System.Serializable]
public class optionMenuScript : MonoBehaviour 
{
	public TextMesh m_handleName;
	public volumeControlScript[] m_volumeControls;
	public Transform[] m_handleOptions;
	
	public virtual void Activate(bool _value)
	{
		if (_value) 
		{
			if (PlayerPrefs.GetString("handle", string.Empty) == string.Empty) 
			{
				m_handleName.text = "[disabled]";
			}
			else 
			{
				m_handleName.text = PlayerPrefs.GetString("handle");
			}
			
			foreach (volumeControlScript volumeControl in m_volumeControls) 
			{
				volumeControl.Start();
			}
			
			foreach (Transform handleOption in m_handleOptions) 
			{
				// Handle options need the network, so they are hidden while offline.
				handleOption.gameObject.active = Application.internetReachability != NetworkReachability.NotReachable;
			}
		}
	}
}
