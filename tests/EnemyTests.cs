/*
 * Plays enemy scenarios end to end: each test begins with Play.Quiet, spawns enemies or
 * projectiles, moves game time on with Play.Do commands or Host.Frame, and then checks positions,
 * hitpoints, counts of named objects, particles, renderers and the score. Hits are made by calling
 * HitEnemy directly with a world position.
 */
using System;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	[Fact]
	public void EnemyHatchesFromAnEggFlinchesAndDiesWithScoreMarkAndSound()
	{
		gameManagerScript game = Play.Quiet();
		int eggs = Play.Count("egg");
		enemyBaseScript enemy = Play.Spawn<enemyBaseScript>(EnemyType.shooter, new Vector3(0, 0, 8), 180);
		Play.Do("wait 0.02");
		Assert.Equal(eggs + 1, Play.Count("egg"));
		// Right after spawning, the enemy sits 5 units below ground and is kinematic; the later
		// waits expect it first to reach 0 and only then to turn non-kinematic.
		Assert.Equal(-5, enemy.transform.position.y);
		Assert.True(enemy.rigidbody.isKinematic);
		Play.Do("wait 0.52");
		Assert.Equal(0, enemy.transform.position.y);
		Assert.True(enemy.rigidbody.isKinematic);
		Assert.Equal(1, Play.Get<ParticleEmitter>("particleShadowSpot").particleCount);
		Play.Do("wait 0.52");
		Assert.False(enemy.rigidbody.isKinematic);

		int sounds = Play.Count("One shot audio");
		// The hit lands one unit ahead on world z; the test expects a flinch, hitpoints down to 1
		// and exactly one more one-shot sound.
		enemy.HitEnemy(1, enemy.transform.position + Vector3.forward);
		Assert.True(enemy.m_anim.IsPlaying("flinch"));
		Assert.Equal(1, enemy.m_hitpoints);
		Assert.Equal(sounds + 1, Play.Count("One shot audio"));
		Play.Do("wait 0.6");
		PlayerPrefs.SetFloat("volumeSfx", 0);
		enemy.HitEnemy(1, enemy.transform.position);
		Play.Do("wait 0.02");
		// This goes through Object's bool conversion, which is false once the object has been
		// destroyed.
		Assert.False(enemy);
		Assert.Equal(50, Play.Field<int>(game, "m_score"));
		Assert.Equal(1, Play.Count("deathMark"));
		// Because volumeSfx was set to 0 before the killing hit, no one-shot audio object is
		// expected.
		Assert.Equal(0, Play.Count("One shot audio"));
	}

	[Fact]
	public void MeleeEnemyTurnsChargesAndBlocksHitsFromTheFront()
	{
		Play.Quiet();
		enemyBaseScript melee = Play.Spawn<enemyBaseScript>(EnemyType.melee, new Vector3(6, 0, 0), 0);
		Play.Do("wait 2.5");
		// Facing within 5 degrees of -x means the enemy that started at x = 6 has turned toward
		// the origin, and x below 5.5 shows it has moved that way.
		Assert.True(Vector3.Angle(melee.transform.TransformDirection(Vector3.forward), new Vector3(-1, 0, 0)) < 5);
		Assert.True(melee.transform.position.x < 5.5f);

		Vector3 front = melee.transform.position + melee.transform.TransformDirection(Vector3.forward);
		// Local (1, 0, 1) lies 45 degrees to the right of the facing, so this point is a side hit,
		// while front is straight ahead.
		Vector3 side = melee.transform.position + melee.transform.TransformDirection(new Vector3(1, 0, 1));
		Assert.False(melee.HitEnemy(1, front));
		Assert.Equal(3, melee.m_hitpoints);
		Assert.True(melee.HitEnemy(1, side));
		Assert.Equal(2, melee.m_hitpoints);
	}

	[Fact]
	public void ShooterCirclesThePlayerFiresAndItsProjectileKillsAndLeavesASplat()
	{
		Play.Quiet();
		Transform projectile = Play.Get<gameManagerScript>("gameManager").m_enemyPrefabs[0].GetComponent<enemyShootScript>().m_projectilePrefab;
		UnityEngine.Object.Instantiate(projectile, new Vector3(0, 0, 9.5f), Quaternion.identity);
		Play.Do("wait 0.1");
		Assert.Equal(1, Play.Count("splat"));

		enemyShootScript shooter = Play.Spawn<enemyShootScript>(EnemyType.shooter, new Vector3(0, 0, 8), 180);
		// Equal minimum and maximum pin the fire timer to 1.5 s, so the first shot comes in the
		// second wait and not the first.
		shooter.m_fireTimerMin = shooter.m_fireTimerMax = 1.5f;
		Play.Do("wait 2.3");
		Assert.True(Vector3.Angle(shooter.transform.position, Vector3.forward) > 5);
		Assert.Equal(0, Play.Count("enemyProjectile"));
		Assert.False(Play.Get<Renderer>("infected").enabled);
		Play.Do("wait 1.5");
		Assert.True(shooter.m_anim.IsPlaying("attack"));
		Assert.True(Play.Get<Renderer>("infected").enabled);
		Assert.Equal(2, Play.Count("splat"));
	}

	[Fact]
	public void SuicideEnemyExplodesNearThePlayerAndItsNeighbourFollowsAfterADelay()
	{
		gameManagerScript game = Play.Quiet();
		enemyBaseScript first = Play.Spawn<enemyBaseScript>(EnemyType.suicide, new Vector3(0, 0, 6), 180);
		enemyBaseScript second = Play.Spawn<enemyBaseScript>(EnemyType.suicide, new Vector3(0, 0, 8.5f), 180);
		enemyBaseScript far = Play.Spawn<enemyBaseScript>(EnemyType.melee, new Vector3(0, 0, -8), 0);
		// Disabling its script stops it from acting, so its unchanged 3 hitpoints later show the
		// explosions did not reach it.
		far.enabled = false;
		// The loop runs at most 500 frames and stops as soon as the first enemy is destroyed, so
		// an enemy that never explodes fails the asserts instead of hanging.
		for (int i = 0; i < 500 && first; i++)
			Host.Frame();
		Assert.False(first);
		Assert.True(second);
		Assert.True(Play.Get<Renderer>("infected").enabled);
		Assert.True(Play.Get<ParticleEmitter>("particleSplat").particleCount >= 90);
		Play.Do("wait 0.1");
		Assert.True(second);
		Play.Do("wait 0.06");
		Assert.False(second);
		Assert.Equal(3, far.m_hitpoints);
		Assert.Equal(150, Play.Field<int>(game, "m_score"));
	}

	[Fact]
	public void BurstEnemyCountsDownIsDelayedByAHitBurstsIntoSpikesAndKillsOnContact()
	{
		Play.Quiet();
		enemyBurstScript burst = Play.Spawn<enemyBurstScript>(EnemyType.burst, new Vector3(0, 0, 5), 210);
		Play.Do("wait 3");
		// Progress runs from 0 at the full delay to 1 when the timer reaches zero; for example a
		// delay of 6 with 3 s left gives (3 - 6) / (0 - 6) = 0.5.
		float progress = Mathf.InverseLerp(burst.m_burstDelay, 0, Play.Field<float>(burst, "m_burstTimer"));
		Assert.InRange(progress, 0.4f, 0.6f);
		Assert.Equal(progress, burst.m_anim["idle"].normalizedTime, 2);
		Assert.Equal(Mathf.Lerp(burst.m_rimStart.r, burst.m_rimEnd.r, progress), burst.m_mesh.material.GetColor("_RimColor").r, 2);
		Assert.Equal(Mathf.Lerp(1, 3, progress), burst.GetComponent<lightSpotScript>().m_lightSize, 2);

		// With only 0.1 s left, the hit is expected to delay the burst, so the enemy must still
		// exist 0.2 s later and be gone by 0.3 s.
		Play.SetField(burst, "m_burstTimer", 0.1f);
		burst.HitEnemy(1, burst.transform.position + Vector3.forward);
		Play.Do("wait 0.2");
		Assert.True(burst);
		Play.Do("wait 0.1");
		Assert.False(burst);
		Assert.Equal(6, Play.Count("spike"));

		enemyBurstScript other = Play.Spawn<enemyBurstScript>(EnemyType.burst, new Vector3(-5, 0, 0), 90);
		Play.Do("wait 1.1");
		Assert.False(Play.Get<Renderer>("infected").enabled);
		// Putting the player 0.5 above the second burst enemy is the contact that should turn the
		// infected overlay on after one 0.02 s wait.
		Play.Player().transform.position = other.transform.position + new Vector3(0, 0.5f, 0);
		Play.Do("wait 0.02");
		Assert.True(Play.Get<Renderer>("infected").enabled);
	}

	[Fact]
	public void FootTrailsFollowMovementAndSpotEmittersAreClearedEachFrame()
	{
		Play.Quiet();
		ParticleEmitter dust = Play.Get<ParticleEmitter>("particleDust");
		int standing = dust.particleCount;
		Play.Do("wait 0.2");
		Assert.Equal(standing, dust.particleCount);
		Play.Do("axis 1 0", "wait 0.2");
		Assert.True(dust.particleCount > standing + 50);
		Play.Do("wait 1");
		Assert.Equal(1, Play.Get<ParticleEmitter>("particleLightSpot").particleCount);
		Assert.Equal(0, Play.Get<ParticleEmitter>("particleShadowSpot").particleCount);
	}
}
