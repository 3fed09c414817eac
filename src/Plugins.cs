/*
 * Serializable int-backed enums naming enemy kinds, particle kinds, menu button roles, and the sfx
 * and music volume channels.
 */
using System;

[Serializable]
public enum EnemyType : int
{
	shooter = 0,
	melee = 1,
	suicide = 2,
	burst = 3
}

[Serializable]
public enum ParticleType : int
{
	dust = 0,
	splat = 1,
	hotSplat = 2
}

[Serializable]
public enum menuButtonType : int
{
	transition = 0,
	start = 1,
	quit = 2
}

[Serializable]
public enum volumeType : int
{
	sfx = 0,
	music = 1
}
