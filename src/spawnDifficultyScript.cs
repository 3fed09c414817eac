using System;
using UnityEngine;

/// <summary>
/// Each child holds one wave pattern; this picks one and forwards spawn requests to it.
/// </summary>
[Serializable]
public class spawnDifficultyScript : MonoBehaviour
{
	public int m_maxScore;
	
	public int m_clearBonus;
	
	public bool m_colourChange;
	
	public Color m_primaryColour;
	
	public Color m_rimColour;
	
	protected int m_lastPattern;
	
	private float m_waitTime;
	
	private bool m_waveOver;
	
	public virtual void Start()
	{
		m_lastPattern = UnityEngine.Random.Range(0, transform.childCount);
	}
	
	public virtual EnemyType GetEnemy()
	{
		EnemyType enemy = ((spawnWaveScript)transform.GetChild(m_lastPattern).GetComponent(typeof(spawnWaveScript))).GetEnemy();
		m_waitTime = ((spawnWaveScript)transform.GetChild(m_lastPattern).GetComponent(typeof(spawnWaveScript))).GetWaitTime();
		if (((spawnWaveScript)transform.GetChild(m_lastPattern).GetComponent(typeof(spawnWaveScript))).GetWaveOver())
		{
			m_waveOver = true;
			// Chooses the next pattern once the current one reports its wave finished.
			GetPattern();
		}
		else
		{
			m_waveOver = false;
		}
		return enemy;
	}
	
	public virtual float GetWaitTime()
	{
		return m_waitTime;
	}
	
	public virtual bool GetWaveOver()
	{
		return m_waveOver;
	}
	
	/// <summary>
	/// With no children m_lastPattern becomes -1, and a later GetEnemy would fail on GetChild.
	/// </summary>
	public virtual void GetPattern()
	{
		if (transform.childCount == 0)
		{
			m_lastPattern = -1;
			return;
		}
		else
		{
			if (transform.childCount == 1)
			{
				m_lastPattern = 0;
				return;
			}
			else
			{
				// Draws from one fewer slot and bumps a draw at or above the last pattern up by one, so
				// the result always differs from it; with 3 children, 0..1 maps to 0..2 skipping the
				// previous.
				int newRand = UnityEngine.Random.Range(0, transform.childCount - 1);
				if (newRand >= m_lastPattern)
				{
					newRand++;
				}
				m_lastPattern = newRand;
			}
		}
	}
}
