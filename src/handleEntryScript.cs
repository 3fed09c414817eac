/*
 * Lets the player type a handle. Activate loads the stored handle and opens an on-screen keyboard.
 * While active, Update takes keyboard text once it is done, or reads typed characters when no
 * keyboard object is held. It then filters the name, caps it at 8 characters, and draws it with a
 * blinking cursor. UpdateName stores or clears the handle and plays the matching sound.
 */
using UnityEngine;

[System.Serializable]
public class handleEntryScript : MonoBehaviour  {
	private bool m_active;
	private float m_blinkTime;
	private float m_blinkTimer;
	private bool m_blink;
	private string m_name;
	public TextMesh m_textField;
	public Transform m_acceptButton;
	private TouchScreenKeyboard m_keyboard;
	
	public AudioClip m_sfxAccept;
	public AudioClip m_sfxDecline;
	
	public handleEntryScript (){
		m_blinkTime = 0.125f;
		m_name = string.Empty;
	}
	
	
	public virtual void  Activate ( bool _value  ){
		m_active = _value;
		
		if (m_active)
		{
			m_name = PlayerPrefs.GetString("handle", string.Empty);
			OpenKeyboard();
		}
		else
			m_textField.text = m_name;
	}
	
	
	public virtual void  OpenKeyboard (){
		// When no keyboard object results, Update falls back to Input.inputString.
		m_keyboard = TouchScreenKeyboard.Open (m_name, TouchScreenKeyboardType.ASCIICapable);
	}
	
	
	public virtual void  UpdateName ( bool _value  ){
		
		if (_value)
			PlayerPrefs.SetString("handle", m_name);
		else
			PlayerPrefs.SetString("handle", string.Empty);
		
		if (PlayerPrefs.GetString("handle", string.Empty) == string.Empty)
			PlayAudioClip(m_sfxDecline);
		else
		{
			// A score of 0 is sent when a handle is kept. The request object is not kept or read.
			new WWW (Leaderboard.ScoreURL(0));
			PlayAudioClip(m_sfxAccept);
		}
	}
	
	
	public virtual void  Update (){
		if (m_active)
		{
			if (m_keyboard != null)
			{
				if (m_keyboard.done)
					m_name = m_keyboard.text;
			}
			else
			{
				foreach (char c in Input.inputString)
				{
					// Backspace on an empty name is ignored. Enter or return acts like a click on
					// the accept button.
					if (c == '\b')
					{
						if (m_name.Length !=  0)
							m_name = m_name.Substring(0, m_name.Length - 1);
					}
					else if (c == '\n' || c == '\r')
						m_acceptButton.SendMessage("OnMouseDown");
					else
						m_name += c;
				}
			}
			
			
			// Runs every frame on keyboard text as well, keeping only letters, digits, space,
			// underscore and hyphen.
			m_name = System.Text.RegularExpressions.Regex.Replace(m_name, "[^a-zA-Z0-9 _-]", string.Empty);
			
			m_blinkTimer -= Time.deltaTime;
			if (m_blinkTimer < 0)
			{
				m_blinkTimer += m_blinkTime;
				m_blink = !m_blink;
			}
			
			string blink = string.Empty;
			// A name longer than 7 is cut to 8 characters and drawn with no cursor. For example,
			// 10 typed characters become 8.
			if (m_name.Length > 7)
				m_name = m_name.Substring(0, 8);
			else if (m_blink)
				blink = "_";
			else
				blink = " ";
				
			m_textField.text = m_name + blink;
			
			// Shifts the text from x 0 when empty to 1.5 at 8 characters. A 4-character name gives
			// 0.75.
			float position = Mathf.InverseLerp(0, 8, m_name.Length) * 1.5f;
			Vector3 localPosition = m_textField.transform.localPosition;
			localPosition.x = position;
			m_textField.transform.localPosition = localPosition;
		}
	}
	
	
	/// <summary>
	/// A volume setting of exactly 0 skips the sound. Otherwise a temporary object plays the clip
	/// and is destroyed when the clip ends.
	/// </summary>
	public virtual void  PlayAudioClip ( AudioClip _clip  )
	{
		//check global sfx volume setting. if shut off, don't play
		float sfxVolume = PlayerPrefs.GetFloat("volumeSfx", 1);
		
		if (sfxVolume != 0)
		{
			GameObject sfxOneShot = new GameObject("One shot audio");
			AudioSource source = sfxOneShot.AddComponent(typeof(AudioSource)) as AudioSource;
			source.clip = _clip;
			source.volume = sfxVolume;
			source.Play();
			
			Destroy (sfxOneShot, _clip.length);
		}
	}
}
