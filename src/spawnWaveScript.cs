/*
 * Steps through an ordered list of wave components, each spawning one enemy type a set number of
 * times. Every GetEnemy call uses up one spawn and sets the wait before the next one. GetWaitTime
 * and GetWaveOver then report what that call decided.
 */
using System;
using UnityEngine;

[Serializable]
public class waveComponentType
{
	public EnemyType m_type;
	
	/// <summary>
	/// A count of zero or less still gives one spawn, because the decrement leaves the remaining
	/// count at or below zero.
	/// </summary>
	public int m_numToSpawn;
	
	public float m_spawnRate;
	
	public float m_spawnPause;
}

[Serializable]
public class spawnWaveScript : MonoBehaviour
{
	public waveComponentType[] m_waveComponents;
	
	private int m_currentComponent;
	
	private int m_spawnsRemaining;
	
	private float m_waitTime;
	
	private bool m_waveOver;
	
	public virtual void Start()
	{
		ResetWave();
	}
	
	public virtual void ResetWave()
	{
		m_currentComponent = 0;
		// Index 0 is read here, so an empty m_waveComponents array throws.
		m_spawnsRemaining = m_waveComponents[m_currentComponent].m_numToSpawn;
	}
	
	public virtual EnemyType GetEnemy()
	{
		EnemyType enemy = m_waveComponents[m_currentComponent].m_type;
		m_waveOver = false;
		// The count is decremented before the test. With m_numToSpawn 3, the first and second
		// calls wait m_spawnRate, and the third waits m_spawnPause and moves on.
		m_spawnsRemaining--;
		if (m_spawnsRemaining > 0)
		{
			m_waitTime = m_waveComponents[m_currentComponent].m_spawnRate;
		}
		else
		{
			m_waitTime = m_waveComponents[m_currentComponent].m_spawnPause;
			m_currentComponent++;
			if (m_currentComponent >= m_waveComponents.Length)
			{
				m_waveOver = true;
				// The wave wraps back to the first component, so it repeats. m_waveOver stays true
				// only until the next GetEnemy call.
				ResetWave();
			}
			else
			{
				m_waveOver = false;
				m_spawnsRemaining = m_waveComponents[m_currentComponent].m_numToSpawn;
			}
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
}
