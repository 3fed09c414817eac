/*
 * A click fades out one menu node, and then acts on the button's type: it fades in another node
 * and cross-fades a camera animation, starts the game through the main menu, or quits. Last, it
 * plays an optional sound.
 */
using UnityEngine;

[System.Serializable]
public class mainMenuButtonScript : MonoBehaviour 
{
	public menuNodeFaderScript m_fadeInNode;
	public float m_fadeInDelay;
	
	public menuNodeFaderScript m_fadeOutNode;
	
	public string m_cameraAnim;

	public mainMenuScript m_mainMenu;
	public menuButtonType m_mainMenuType = menuButtonType.transition;

	public AudioClip m_sfx;

	public virtual void OnMouseDown()
	{
		if (m_fadeOutNode) 
		{
			m_fadeOutNode.FadeOut();
		}
		
		switch (m_mainMenuType) 
		{
		case menuButtonType.transition:
			if (m_fadeInNode) 
			{
				m_fadeInNode.StartCoroutine(m_fadeInNode.FadeIn(m_fadeInDelay));
			}
			
			if (m_cameraAnim != string.Empty) 
			{
				((Animation)Camera.main.GetComponent(typeof(Animation))).CrossFade(m_cameraAnim, 1);
			}
			break;
		case menuButtonType.start:
			m_mainMenu.StartCoroutine(m_mainMenu.GameStart());
			break;
		case menuButtonType.quit:
			Application.Quit();
			break;
		}
		
		if (m_sfx) 
		{
			PlayAudioClip(m_sfx);
		}
	}

	public virtual void PlayAudioClip(AudioClip _clip)
	{
		float volume = PlayerPrefs.GetFloat("volumeSfx", 1.0F);

		if (volume != 0) 
		{
			// Each sound gets its own temporary object holding an AudioSource, which is destroyed
			// after the clip's length.
			GameObject audioObject = new GameObject("One shot audio");

			AudioSource audioSource = (AudioSource)audioObject.AddComponent(typeof(AudioSource));

			audioSource.clip = _clip;
			audioSource.volume = volume;
			audioSource.Play();

			Destroy(audioObject, _clip.length);
		}
	}
}
