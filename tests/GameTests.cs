/*
 * Drives the main level through Play's helpers and checks the game by asserting on scene objects,
 * preferences, time scale and private fields. Each test first loads a level through Play.Start,
 * Play.Game or Play.Quiet, which clear preferences and reset time scale, time, random seed and
 * input. Timed steps go through Play.Do commands such as "wait", "press", "click" and "axis".
 * Where a single frame matters, the test calls Host.Press and Host.Frame directly. Private fields
 * are read or forced by reflection through Play.Field and Play.SetField.
 */
using System;
using UnityEngine;
using Xunit;

public class GameTests
{
	[Fact]
	public void GameOpensFrozenBehindTheHowToPlayPictureAndFireStartsIt()
	{
		Play.Start("main");
		// Set after the level loads but before the first wait, so the value 2 is already stored
		// when the how-to-play picture is chosen; the test expects the alternate texture.
		PlayerPrefs.SetInt("control", 2);
		Play.Do("wait 0.1");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("howToPlayAlt", Play.Find("howToPlay").guiTexture.texture.name);
		Assert.Null(Play.Find("score"));

		Play.Do("press Fire");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Play.Find("howToPlay"));
		Assert.False(Screen.showCursor);
		// The shown score counts up toward the added 300 instead of jumping: partway after 0.1 s,
		// and within five of it after 2.1 s.
		Play.Get<gameManagerScript>("gameManager").ScoreUpdate(300);
		Play.Do("wait 0.1");
		Assert.InRange(int.Parse(Play.Text("score")), 1, 299);
		Play.Do("wait 2");
		Assert.InRange(int.Parse(Play.Text("score")), 295, 300);
	}

	[Fact]
	public void WavePatternRepeatsWholeAndTheBandTakesTheOtherPatternAfterIt()
	{
		Play.Start("main");
		Play.Do("wait 0.02");
		spawnWaveScript pattern = Play.Get<spawnWaveScript>("band1pattern1");
		string spawned = string.Empty;
		// Each call adds the enemy number, a bar when the wave ends and a dot when the wait is 2.
		// For 16 calls the expected string is two of each type from 0 to 3, with a dot after each
		// pair and a bar after the eighth, and then the same eight again.
		for (int i = 0; i < 16; i++)
			spawned += (int)pattern.GetEnemy() + (pattern.GetWaveOver() ? "|" : string.Empty) + (pattern.GetWaitTime() == 2 ? "." : string.Empty);
		Assert.Equal("00.11.22.33|.00.11.22.33|.", spawned);

		spawnDifficultyScript band = Play.Get<spawnDifficultyScript>("band1");
		spawned = string.Empty;
		for (int i = 0; i < 20; i++)
			spawned += (int)band.GetEnemy() + (band.GetWaveOver() ? "|" : string.Empty);
		// Twenty calls on the band cover both of its patterns once each, in either order, with a
		// bar at the end of each.
		Assert.Contains(spawned, new[] { "00112233|222333000111|", "222333000111|00112233|" });

		// With three patterns, the next after pattern 0 is 1 or 2.
		new GameObject("band1pattern3").transform.parent = band.transform;
		string picked = string.Empty;
		for (int i = 0; i < 20; i++)
		{
			// Resetting to pattern 0 before every pick makes all 20 draws start from the same
			// place, so seeing both 1 and 2 shows that the next pattern is not fixed.
			Play.SetField(band, "m_lastPattern", 0);
			band.GetPattern();
			picked += Play.Field<int>(band, "m_lastPattern");
		}
		Assert.Contains("1", picked);
		Assert.Contains("2", picked);
	}

	[Fact]
	public void ClearedFieldPaysTheBandBonusAndThePassedScoreStartsTheNextBand()
	{
		gameManagerScript game = Play.Game();
		Assert.Single(GameObject.FindGameObjectsWithTag("enemy"));
		// A one-enemy burst pattern with a 5 s pause, so each cleared field brings back exactly
		// one known enemy.
		spawnWaveScript debug = new GameObject("debugPattern").AddComponent<spawnWaveScript>();
		debug.m_waveComponents = new[] { new waveComponentType() };
		debug.m_waveComponents[0].m_type = EnemyType.burst;
		debug.m_waveComponents[0].m_numToSpawn = 1;
		debug.m_waveComponents[0].m_spawnPause = 5;
		game.m_debugPattern = debug;
		// The 0.04 s wait gives the destroyed enemies time to go and the manager time to see an
		// empty field.
		Action clear = () =>
		{
			foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy"))
				UnityEngine.Object.Destroy(enemy);
			Play.Do("wait 0.04");
		};
		clear();
		Assert.Equal("burst", Assert.Single(GameObject.FindGameObjectsWithTag("enemy")).name);
		Assert.Equal(0, Play.Field<int>(game, "m_score"));
		clear();
		Assert.Equal(100, Play.Field<int>(game, "m_score"));

		game.ScoreUpdate(2000);
		clear();
		// 100 + 2000 + 100 = 2200: the bonus for this clear is still 100.
		Assert.Equal(2200, Play.Field<int>(game, "m_score"));
		Play.Do("wait 0.6");
		Assert.Equal(0.6f, Play.Get<Renderer>("stage").material.color.r, 3);
		clear();
		// 2200 + 250 = 2450, so the bonus has risen once the stage colour has changed.
		Assert.Equal(2450, Play.Field<int>(game, "m_score"));
	}

	[Fact]
	public void EnemiesSpawnOnTheRingAwayFromThePlayerAndEachOther()
	{
		gameManagerScript game = Play.Quiet();
		Play.Player().transform.position = new Vector3(0, 0.5f, 8);
		for (int i = 0; i < 40; i++)
			game.SpawnEnemy(i % 2 == 0 ? EnemyType.melee : EnemyType.burst);
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
		// Fewer than 40 enemies are expected, so some spawn requests find no spot that keeps every
		// distance asserted below.
		Assert.InRange(enemies.Length, 10, 39);
		foreach (GameObject enemy in enemies)
		{
			Assert.Equal(enemy.name == "burst" ? 6.5f : 9, enemy.transform.position.magnitude, 3);
			Assert.True(Vector3.Distance(enemy.transform.position, Play.Player().transform.position) >= 5.5f);
			foreach (GameObject other in enemies)
				Assert.True(other == enemy || Vector3.Distance(enemy.transform.position, other.transform.position) >= 1.5f);
		}
	}

	[Fact]
	public void EscapeAndThePauseButtonPauseAndResume()
	{
		gameManagerScript game = Play.Game();
		game.ScoreUpdate(120);
		Play.Do("press Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Play.Get<Animation>("endScreen").IsPlaying("gui_endscreen_show"));
		Assert.True(Play.Find("tint").guiTexture.enabled);
		Assert.Equal("120", Play.Text("endScore"));
		Assert.Equal("120", Play.Text("endBest"));
		// A pause shows the score as the best but does not save it.
		Assert.False(PlayerPrefs.HasKey("highscore"));
		Assert.True(Screen.showCursor);

		Play.Do("press Escape");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Play.Get<Animation>("endScreen").IsPlaying("gui_endscreen_hide"));
		Assert.False(Screen.showCursor);
		Play.Do("click pause");
		Assert.Equal(0, Time.timeScale);
		Play.Do("click resume");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void KilledPlayerEndsTheGameOfflineSavesTheBestAndReactPlaysAgain()
	{
		gameManagerScript game = Play.Game();
		game.ScoreUpdate(300);
		// The infected renderer is checked only after the second message.
		Play.Player().SendMessage("DeathFlag");
		Play.Player().SendMessage("DeathFlag");
		Assert.True(Play.Get<Renderer>("infected").enabled);
		Assert.Equal("react", Play.Text("resume"));
		Play.Do("axis 1 0", "wait 1.1");
		// The axis input after death does not move the player.
		Assert.Equal(0, Play.Player().transform.position.x);
		Assert.Equal(300, PlayerPrefs.GetInt("highscore"));
		Assert.Equal("300", Play.Text("endBest"));
		// Offline there is no world rank to show.
		Assert.False(Play.Get<Renderer>("endRank").enabled);
		Assert.True(Play.Get<Animation>("Main Camera").IsPlaying("camera_tint_red"));
		Assert.True(Screen.showCursor);

		// Fire starts play again; after that, the resume button pauses and its label goes back to
		// "resume".
		Play.Do("press Fire");
		Assert.Equal(1, Time.timeScale);
		Play.Do("click resume");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("resume", Play.Text("resume"));
		Play.Do("click menuButton");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void GameOverOnlinePostsTheScoreShowsTheWorldRankAndAdoptsABetterBest()
	{
		Play.Start("main", new LeaderboardServer());
		// Post also stores the handle, so the player ends up as "ace", with 900 on the server. The
		// world rank shown is that handle's place behind "zed" (#2), and the server's 900 replaces
		// the local 300 as the best.
		Play.Post("zed", 1000);
		Play.Post("ace", 900);
		Play.Do("press Fire");
		Play.Get<gameManagerScript>("gameManager").ScoreUpdate(300);
		Play.Player().SendMessage("DeathFlag");
		Play.Do("wait 1.2");
		Assert.Equal("world rank\n#2", Play.Text("endRank"));
		Assert.True(Play.Get<Renderer>("endRank").enabled);
		Assert.Equal(900, PlayerPrefs.GetInt("highscore"));
		Assert.Equal("900", Play.Text("endBest"));
	}

	[Fact]
	public void PlayerMovesAndFiresOnReleaseTowardTheMouseButNotForACancelledAimOrAPauseTap()
	{
		Play.Quiet();
		avatarScript avatar = Play.Player().GetComponent<avatarScript>();
		Play.Do("wait 1", "axis 1 0", "wait 1", "axis 0 0");
		Assert.Equal(5, Play.Player().transform.position.x, 1);
		Vector3 target = Camera.main.WorldToScreenPoint(new Vector3(5, 0, 8));
		Play.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "mouse {0} {1}", target.x, target.y));
		Host.Press("Fire");
		Host.Frame();
		// No shot exists one frame after the press; it appears on the next frame, one unit above
		// the player, aimed along +z toward the point under the mouse.
		Assert.Equal(0, Play.Count("projectile"));
		Host.Frame();
		Transform shot = Play.Find("projectile").transform;
		Assert.Equal(0, Vector3.Distance(new Vector3(5, 1, 0), shot.position), 2);
		Assert.Equal(0, Vector3.Angle(Vector3.forward, shot.TransformDirection(Vector3.forward)), 2);
		Play.Do("wait 1");

		Host.Press("Fire");
		Host.Frame();
		// A cancelled aim fires nothing, and two pause clicks leave play running with no shot
		// added.
		avatar.CancelProjectile();
		Play.Do("wait 0.1", "click pause", "click pause", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Play.Count("projectile"));
		Play.Do("press Fire");
		Assert.Equal(1, Play.Count("projectile"));
	}

	[Fact]
	public void ProjectileDamagesBouncesAtMostFiveTimesSparksAndGoesAtTheEdge()
	{
		Play.Quiet();
		enemyBaseScript shooter = Play.Spawn<enemyBaseScript>(EnemyType.shooter, new Vector3(-5, 0, 0), 90);
		enemyBaseScript melee = Play.Spawn<enemyBaseScript>(EnemyType.melee, new Vector3(5, 0, 0), 270);
		Play.Do("wait 0.6");
		ParticleEmitter sparks = Play.Get<ParticleEmitter>("particleSpark");
		Transform prefab = Play.Player().GetComponent<avatarScript>().m_projectilePrefab;
		Func<Vector3, float, projectileScript> fire = (_position, _yaw) =>
			((Transform)UnityEngine.Object.Instantiate(prefab, _position, Quaternion.Euler(0, _yaw, 0))).GetComponent<projectileScript>();

		fire(shooter.transform.position + new Vector3(1.5f, 1, 0), 270);
		Play.Do("wait 0.1");
		Assert.Equal(1, shooter.m_hitpoints);
		Assert.Equal(0, Play.Count("projectile"));

		foreach (int bounces in new[] { 4, 5 })
		{
			int sparked = sparks.particleCount;
			projectileScript shot = fire(melee.transform.position + new Vector3(-1.5f, 1, 0), 90);
			// Forcing the bounce count to 4 and then to 5 checks the limit. The melee enemy keeps
			// 3 hitpoints both times, with 6 sparks per hit, and only the shot set to 4 survives,
			// turned back toward -x.
			Play.SetField(shot, "m_bounces", bounces);
			Play.Do("wait 0.06");
			Assert.Equal(3, melee.m_hitpoints);
			Assert.Equal(sparked + 6, sparks.particleCount);
			Assert.Equal(bounces == 4, (bool)shot);
			if (shot)
				Assert.True(shot.transform.TransformDirection(Vector3.forward).x < -0.9f);
			Play.Do("wait 1");
		}

		GameObject wall = new GameObject("wall");
		wall.AddComponent<Collider>().center = new Vector3(0, 1, 0);
		wall.transform.position = new Vector3(0, 0, 4);
		int before = sparks.particleCount;
		// A wall two units ahead removes the shot with another 6 sparks.
		fire(new Vector3(0, 1, 2), 0);
		Play.Do("wait 0.2");
		Assert.Equal(0, Play.Count("projectile"));
		Assert.Equal(before + 6, sparks.particleCount);

		// A shot fired outward past the edge is removed with 6 more sparks.
		fire(new Vector3(0, 1, -9), 180);
		Play.Do("wait 0.06");
		Assert.Equal(0, Play.Count("projectile"));
		Assert.Equal(before + 12, sparks.particleCount);
	}
}
