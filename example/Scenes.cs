// The engine's part of the start: the levels "menu" and "main", built in code with one object for
// each reference that the scripts use and plain placeholder values (no art).
using System;
using UnityEngine;

/// <summary>
/// Builds the two levels in code and hands each builder to Host under its name, so that loading
/// "menu" or "main" by name runs BuildMenu or BuildMain.
/// </summary>
public class Scenes
{
	// With an address the network is reachable and the leaderboard lives there.
	public static void Register(string _url)
	{
		// Without an address, reachability reads NotReachable and Leaderboard.s_URL keeps its
		// built-in default.
		Application.internetReachability = _url == null ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
		if (_url != null)
			Leaderboard.s_URL = _url;
		Host.RegisterLevel("menu", BuildMenu);
		Host.RegisterLevel("main", BuildMain);
	}

	/// <summary>
	/// A null parent makes a root object. The component types are added in the order given, so a
	/// later type can be fetched with GetComponent right after the call.
	/// </summary>
	static GameObject Make(string _name, Transform _parent, Vector3 _position, params Type[] _components)
	{
		GameObject made = new GameObject(_name);
		made.transform.parent = _parent;
		made.transform.localPosition = _position;
		foreach (Type component in _components)
			made.AddComponent(component);
		return made;
	}

	// A text; a button also takes clicks.
	static GameObject Text(string _name, Transform _parent, Vector3 _position, string _text, bool _button)
	{
		// Every text gets a Renderer. Program.Show lists a text only while that renderer is
		// enabled and its material colour has alpha above zero.
		GameObject made = Make(_name, _parent, _position, typeof(TextMesh), typeof(Renderer));
		made.GetComponent<TextMesh>().text = _text;
		if (_button)
			made.AddComponent<Collider>().size = new Vector3(2, 0.5f, 0.5f);
		return made;
	}

	static AudioClip Clip(string _name)
	{
		AudioClip clip = new AudioClip();
		clip.name = _name;
		// Every clip built here lasts half a second.
		clip.length = 0.5f;
		return clip;
	}

	static Texture2D Picture(string _name)
	{
		Texture2D picture = new Texture2D();
		picture.name = _name;
		return picture;
	}

	static AudioSource Sound(GameObject _object, string _clip)
	{
		AudioSource source = _object.AddComponent<AudioSource>();
		source.clip = Clip(_clip);
		return source;
	}

	static void Camera(Vector3 _position, Quaternion _rotation, float _size)
	{
		// The camera also carries an Animation, which BuildMain later takes as the game manager's
		// camera tint.
		GameObject camera = Make("Main Camera", null, _position, typeof(Camera), typeof(Animation));
		// The MainCamera tag is how Camera.main and BuildMain's FindWithTag locate this object.
		camera.tag = "MainCamera";
		camera.transform.rotation = _rotation;
		// The orthographic size is half the view height in world units: 5 in the menu and 10 in
		// the main level.
		camera.GetComponent<Camera>().orthographicSize = _size;
	}

	static menuNodeFaderScript Page(string _name, Type _script, float _y)
	{
		// Each page object holds the fader and its own page script. The method returns the fader.
		return Make(_name, null, new Vector3(0, _y, 0), typeof(menuNodeFaderScript), _script).GetComponent<menuNodeFaderScript>();
	}

	// A menu button that fades one page out and another in, or starts or quits.
	static mainMenuButtonScript MenuButton(string _name, menuNodeFaderScript _page, float _y, menuNodeFaderScript _next, mainMenuScript _menu, menuButtonType _type)
	{
		mainMenuButtonScript button = Text(_name, _page.transform, new Vector3(0, _y, 0), _name, true).AddComponent<mainMenuButtonScript>();
		// Only transition buttons fade their own page out. A quit button leaves its page in place.
		button.m_fadeOutNode = _type == menuButtonType.transition ? _page : null;
		button.m_fadeInNode = _next;
		button.m_fadeInDelay = 1;
		button.m_cameraAnim = string.Empty;
		button.m_mainMenu = _menu;
		button.m_mainMenuType = _type;
		button.m_sfx = Clip("click");
		return button;
	}

	static void BuildMenu()
	{
		Camera(new Vector3(0, 0, -10), Quaternion.identity, 5);

		// The menu object owns the fader, music, high-score and loading children that the menu
		// script refers to.
		mainMenuScript menu = Make("mainMenu", null, Vector3.zero, typeof(mainMenuScript)).GetComponent<mainMenuScript>();
		menu.m_fader = Make("fader", menu.transform, Vector3.zero, typeof(Animation)).GetComponent<Animation>();
		GameObject music = Make("music", menu.transform, Vector3.zero);
		menu.m_music = Sound(music, "music");
		music.AddComponent<volumeSetterScript>().m_volumeType = volumeType.music;
		// The music starts as soon as the menu is built.
		menu.m_music.Play();
		menu.m_highscoreLabel = Text("highscoreLabel", menu.transform, new Vector3(-2, 4, 0), "best", false).GetComponent<Renderer>();
		menu.m_highscoreText = Text("highscore", menu.transform, new Vector3(0, 4, 0), string.Empty, false).transform;
		menu.m_loadingText = Text("loading", menu.transform, new Vector3(0, -4, 0), string.Empty, false).GetComponent<TextMesh>();
		// Program.Show walks only active objects, so the loading text is not shown while it is
		// inactive.
		menu.m_loadingText.gameObject.active = false;

		menuNodeFaderScript mainPage = Page("mainPage", typeof(mainNodeScript), 0);
		menuNodeFaderScript optionsPage = Page("optionsPage", typeof(optionMenuScript), 0);
		menuNodeFaderScript handlePage = Page("handlePage", typeof(handleEntryScript), 0);
		menuNodeFaderScript leaderboardPage = Page("leaderboardPage", typeof(leaderboardNodeScript), 0);
		// Only the main page fades in at start. The other three pages stay hidden until a button
		// fades them in.
		mainPage.m_fadeInOnStart = true;

		// Play leads to the handle page. Its playButtonScript is added later, because the accept
		// and decline buttons it needs do not exist yet.
		mainMenuButtonScript play = MenuButton("play", mainPage, 2, handlePage, menu, menuButtonType.transition);
		mainPage.GetComponent<mainNodeScript>().m_playButton = play;
		MenuButton("options", mainPage, 1, optionsPage, menu, menuButtonType.transition);
		menu.m_leaderboardButton = MenuButton("leaderboard", mainPage, 0, leaderboardPage, menu, menuButtonType.transition).transform;
		// Quit has no next page and uses the quit type.
		menu.m_quitButton = MenuButton("quit", mainPage, -1, null, menu, menuButtonType.quit).transform;

		optionMenuScript options = optionsPage.GetComponent<optionMenuScript>();
		options.m_handleName = Text("handleName", optionsPage.transform, new Vector3(0, 3, 0), string.Empty, false).GetComponent<TextMesh>();
		GameObject sfxVolume = Text("sfxVolume", optionsPage.transform, new Vector3(-1, 2, 0), string.Empty, true);
		GameObject musicVolume = Text("musicVolume", optionsPage.transform, new Vector3(-1, 1, 0), string.Empty, true);
		// Index 0 is the sound-effects bar and index 1 is the music bar. Only the music bar sets
		// m_volumeType; the other keeps the field's default.
		options.m_volumeControls = new volumeControlScript[] { sfxVolume.AddComponent<volumeControlScript>(), musicVolume.AddComponent<volumeControlScript>() };
		// The bar's collider spans its local x from -0.2 to 1.8, the range the script maps to 0..1.
		sfxVolume.GetComponent<Collider>().center = musicVolume.GetComponent<Collider>().center = new Vector3(0.8f, 0, 0);
		// The effects bar has its own sample sound. The music bar shares the menu's music source,
		// so changing it affects the music already playing.
		options.m_volumeControls[0].m_source = Sound(sfxVolume, "sample");
		options.m_volumeControls[1].m_volumeType = volumeType.music;
		options.m_volumeControls[1].m_source = menu.m_music;
		// The handle options are the name text and a changeHandle button that goes to the handle
		// page.
		options.m_handleOptions = new Transform[] { options.m_handleName.transform, MenuButton("changeHandle", optionsPage, 0, handlePage, menu, menuButtonType.transition).transform };
		// The reset button is a plain text button that gets a reference to the menu script.
		Text("resetPrefs", optionsPage.transform, new Vector3(0, -1, 0), "reset", true).AddComponent<resetPlayerPrefsScript>().m_mainMenuScript = menu;
		MenuButton("optionsBack", optionsPage, -2, mainPage, menu, menuButtonType.transition);

		handleEntryScript handle = handlePage.GetComponent<handleEntryScript>();
		// The handle field is made clickable so that its handleOpenKeyboardScript receives clicks.
		handle.m_textField = Text("handleField", handlePage.transform, new Vector3(0, 2, 0), string.Empty, true).GetComponent<TextMesh>();
		handle.m_textField.gameObject.AddComponent<handleOpenKeyboardScript>().m_handleEntryScript = handle;
		handle.m_sfxAccept = Clip("accept");
		handle.m_sfxDecline = Clip("decline");
		mainMenuButtonScript[] nameButtons = new mainMenuButtonScript[2];
		for (int i = 0; i < 2; i++)
		{
			// For i = 0, "accept" sits at y 0. For i = 1, "decline" sits at y −1. Both fade back
			// to the main page.
			nameButtons[i] = MenuButton(i == 0 ? "accept" : "decline", handlePage, -i, mainPage, menu, menuButtonType.transition);
			setHandlePrefScript setHandle = nameButtons[i].gameObject.AddComponent<setHandlePrefScript>();
			setHandle.m_handleEntryScript = handle;
			// m_value is true for accept and false for decline.
			setHandle.m_value = i == 0;
		}
		handle.m_acceptButton = nameButtons[0].transform;
		// Play gets both buttons, accept at index 0 and decline at index 1.
		play.gameObject.AddComponent<playButtonScript>().m_nameButtons = nameButtons;

		leaderboardNodeScript leaderboard = leaderboardPage.GetComponent<leaderboardNodeScript>();
		leaderboard.m_mainMenuScript = menu;
		leaderboard.m_statusText = Text("status", leaderboardPage.transform, new Vector3(0, 0, 0), string.Empty, false).GetComponent<TextMesh>();
		TextMesh[] columns = new TextMesh[6];
		string[] columnNames = { "ranks", "names", "scores", "userRanks", "userNames", "userScores" };
		for (int i = 0; i < 6; i++)
			columns[i] = Text(columnNames[i], leaderboardPage.transform, new Vector3(i % 3 * 3 - 3, 0, 0), string.Empty, false).GetComponent<TextMesh>();
		leaderboard.m_textRank = columns[0];
		leaderboard.m_textName = columns[1];
		leaderboard.m_textScore = columns[2];
		leaderboard.m_userTextRank = columns[3];
		leaderboard.m_userTextName = columns[4];
		leaderboard.m_userTextScore = columns[5];
		GameObject[] controls = new GameObject[4];
		string[] controlNames = { "up", "down", "top", "me" };
		for (int i = 0; i < 4; i++)
		{
			// The four controls stand at x 5, at y 3, 1, −1 and −3 for up, down, top and me.
			controls[i] = Text(controlNames[i], leaderboardPage.transform, new Vector3(5, 3 - i * 2, 0), controlNames[i], true);
			if (i < 2)
			{
				leaderboardArrowScript arrow = controls[i].AddComponent<leaderboardArrowScript>();
				arrow.m_leaderboardNodeScript = leaderboard;
				// "up" moves the list index by −10 and "down" by +10.
				arrow.m_indexChange = i == 0 ? -10 : 10;
				arrow.m_audioSource = Sound(controls[i], "click");
			}
			else
			{
				leaderboardSeekScript seek = controls[i].AddComponent<leaderboardSeekScript>();
				seek.m_leaderboardNodeScript = leaderboard;
				// The seek index is 0 for "top" and 1 for "me".
				seek.m_seekIndex = i - 2;
				seek.m_audioSource = Sound(controls[i], "click");
			}
		}
		// The show list holds the six columns and the four controls. The status text and the back
		// button are not in it.
		leaderboard.m_showList = new GameObject[] { columns[0].gameObject, columns[1].gameObject, columns[2].gameObject, columns[3].gameObject, columns[4].gameObject, columns[5].gameObject, controls[0], controls[1], controls[2], controls[3] };
		MenuButton("leaderboardBack", leaderboardPage, -4, mainPage, menu, menuButtonType.transition);
	}

	static GameObject Emitter(string _tag, bool _spot)
	{
		// Each emitter is named and tagged with the same string. Only the two spot emitters get
		// particleClearScript.
		GameObject emitter = Make(_tag, null, Vector3.zero, typeof(ParticleEmitter));
		emitter.tag = _tag;
		if (_spot)
			emitter.AddComponent<particleClearScript>();
		return emitter;
	}

	// Prefabs are inactive; their copies are active.
	static GameObject Prefab(string _name, params Type[] _components)
	{
		GameObject prefab = Make(_name, null, Vector3.zero, _components);
		// Physics.SphereCast skips inactive objects, so prefab colliders never block a cast.
		prefab.active = false;
		return prefab;
	}

	static T Enemy<T>(string _name, int _hitpoints, int _score, Transform _egg, Transform _death) where T : enemyBaseScript
	{
		// T is added last, after the components its fields refer to.
		GameObject prefab = Prefab(_name, typeof(Rigidbody), typeof(Collider), typeof(Renderer), typeof(Animation), typeof(AudioSource), typeof(T));
		prefab.tag = "enemy";
		// The default size of 1 with a centre raised by 0.5 makes the hit box span y 0 to 1 in the
		// enemy's own space.
		prefab.GetComponent<Collider>().center = new Vector3(0, 0.5f, 0);
		T enemy = prefab.GetComponent<T>();
		enemy.m_eggPrefab = _egg;
		enemy.m_anim = prefab.GetComponent<Animation>();
		enemy.m_hitpoints = _hitpoints;
		enemy.m_score = _score;
		// Every enemy gets a turn speed of 180.
		enemy.m_turnSpeed = 180;
		enemy.m_spawnSound = Clip("spawn");
		enemy.m_hitSound = Clip("hit");
		enemy.m_deathSound = Clip("death");
		enemy.m_deathPrefab = _death;
		return enemy;
	}

	static spawnDifficultyScript Band(string _name, int _maxScore, int _clearBonus, bool _colourChange, Color _primary, Color _rim)
	{
		// A band holds its score ceiling, clear bonus and colours. Its two wave patterns are child
		// objects under it.
		spawnDifficultyScript band = Make(_name, null, Vector3.zero, typeof(spawnDifficultyScript)).GetComponent<spawnDifficultyScript>();
		band.m_maxScore = _maxScore;
		band.m_clearBonus = _clearBonus;
		band.m_colourChange = _colourChange;
		band.m_primaryColour = _primary;
		band.m_rimColour = _rim;
		for (int pattern = 0; pattern < 2; pattern++)
		{
			waveComponentType[] components = new waveComponentType[4];
			for (int i = 0; i < 4; i++)
			{
				components[i] = new waveComponentType();
				// Pattern 0 gives enemy types 0, 1, 2, 3. Pattern 1 gives 2, 3, 0, 1.
				components[i].m_type = (EnemyType)((i + pattern * 2) % 4);
				// Pattern 0 spawns 2 of each type and pattern 1 spawns 3.
				components[i].m_numToSpawn = 2 + pattern;
				components[i].m_spawnRate = 0.5f;
				components[i].m_spawnPause = 2;
			}
			// The children are named after the band, for example "band1pattern1" and
			// "band1pattern2".
			Make(_name + "pattern" + (pattern + 1), band.transform, Vector3.zero, typeof(spawnWaveScript)).GetComponent<spawnWaveScript>().m_waveComponents = components;
		}
		return band;
	}

	// Seen from above; the screen's texts float between the floor and the camera.
	static void BuildMain()
	{
		// The camera sits 20 units up, turned 90° about x so it looks straight down at the floor.
		Camera(new Vector3(0, 20, 0), Quaternion.Euler(90, 0, 0), 10);

		// The GameManager tag is how avatarScript.DeathFlag and buttonScript find this object.
		GameObject manager = Make("gameManager", null, Vector3.zero, typeof(gameManagerScript), typeof(cursorClipScript));
		manager.tag = "GameManager";
		gameManagerScript game = manager.GetComponent<gameManagerScript>();
		game.m_stage = Make("stage", null, Vector3.zero, typeof(Renderer)).GetComponent<Renderer>();
		game.m_stage.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f));
		game.m_stage.material.SetColor("_RimColor", new Color(0.2f, 0.2f, 0.8f));

		// At height 10 the score and pause texts lie between the floor at 0 and the camera at 20.
		game.m_guiGroup = Make("gui", null, new Vector3(12, 10, 8));
		game.m_scoreText = Text("score", game.m_guiGroup.transform, Vector3.zero, string.Empty, false).GetComponent<TextMesh>();
		pauseButtonScript pause = Text("pause", game.m_guiGroup.transform, new Vector3(3, 0, 0), "pause", true).AddComponent<pauseButtonScript>();

		game.m_howToPlay = Make("howToPlay", null, new Vector3(0, 10, 0), typeof(GUITexture));
		game.m_howToPlay.guiTexture.texture = Picture("howToPlay");
		game.m_howToPlayAlt = Picture("howToPlayAlt");
		GameObject tint = Make("tint", null, new Vector3(0, 10, 0), typeof(GUITexture), typeof(Animation));
		tint.guiTexture.texture = Picture("tint");
		// The tint starts hidden.
		tint.guiTexture.enabled = false;
		game.m_cameraTintGUI = tint.transform;
		// This lookup finds the camera built at the top of BuildMain, so that camera must be made
		// first.
		game.m_cameraTint = GameObject.FindWithTag("MainCamera").GetComponent<Animation>();
		game.m_infectionText = Text("infected", null, new Vector3(0, 10, 3), "infected", false).GetComponent<Renderer>();

		game.m_guiEndScreen = Make("endScreen", null, new Vector3(0, 10, 0), typeof(Animation)).GetComponent<Animation>();
		Transform end = game.m_guiEndScreen.transform;
		game.m_endScoreText = Text("endScore", end, new Vector3(0, 0, 2), string.Empty, false).GetComponent<TextMesh>();
		game.m_endHighScoreText = Text("endBest", end, new Vector3(0, 0, 1), string.Empty, false).GetComponent<TextMesh>();
		game.m_endRankText = Text("endRank", end, new Vector3(0, 0, 0), string.Empty, false).GetComponent<TextMesh>();
		game.m_resumeButton = Text("resume", end, new Vector3(-2, 0, -2), "resume", true).transform;
		// The resume button uses menu ID 0, which unpauses. The menu button uses ID 2, which loads
		// the menu. No play-again button (ID 1) is built.
		game.m_resumeButton.gameObject.AddComponent<buttonScript>().m_menuID = 0;
		Text("menuButton", end, new Vector3(2, 0, -2), "menu", true).AddComponent<buttonScript>().m_menuID = 2;

		GameObject player = Make("player", null, new Vector3(0, 0.5f, 0), typeof(avatarScript), typeof(footTrailScript), typeof(lightSpotScript));
		player.tag = "Player";
		// The pause button is given the player's avatar script.
		pause.m_avatarScript = player.GetComponent<avatarScript>();
		player.GetComponent<lightSpotScript>().m_lightColour = new Color(1, 1, 0.8f, 0.5f);

		Emitter("particleDust", false);
		Emitter("particleSplat", false);
		Emitter("particleHotSplat", false);
		Emitter("particleSpark", false);
		Emitter("particleShadowSpot", true);
		Emitter("particleLightSpot", true);

		// band1 covers scores up to 2000, with a bonus of 100 and a colour change. band2 covers
		// scores up to 100000, with a bonus of 250 and no colour change.
		game.m_difficultyBands = new spawnDifficultyScript[] { Band("band1", 2000, 100, true, new Color(0.6f, 0.3f, 0.3f), new Color(0.9f, 0.1f, 0.1f)), Band("band2", 100000, 250, false, Color.white, Color.white) };

		player.GetComponent<avatarScript>().m_projectilePrefab = Prefab("projectile", typeof(projectileScript)).transform;
		Transform splat = Prefab("splat").transform;
		Transform egg = Prefab("egg").transform;
		Transform death = Prefab("deathMark").transform;
		GameObject enemyProjectile = Prefab("enemyProjectile", typeof(enemyProjectileScript));
		// The enemy shot and the spike share the same splat prefab.
		enemyProjectile.GetComponent<enemyProjectileScript>().m_splatPrefab = splat;
		GameObject spike = Prefab("spike", typeof(enemyProjectileScript));
		spike.GetComponent<enemyProjectileScript>().m_splatPrefab = splat;

		// Hit points and scores: shooter 2 and 50, melee 3 and 100, suicide 1 and 75, burst 2 and
		// 150.
		enemyShootScript shooter = Enemy<enemyShootScript>("shooter", 2, 50, egg, death);
		shooter.m_projectilePrefab = enemyProjectile.transform;
		enemyMeleeScript melee = Enemy<enemyMeleeScript>("melee", 3, 100, egg, death);
		melee.m_reflectSound = Clip("reflect");
		enemySuicideScript suicide = Enemy<enemySuicideScript>("suicide", 1, 75, egg, death);
		suicide.m_moveSpeed = 3;
		enemyBurstScript burst = Enemy<enemyBurstScript>("burst", 2, 150, egg, death);
		burst.gameObject.AddComponent<lightSpotScript>();
		burst.m_mesh = burst.GetComponent<Renderer>();
		burst.m_rimStart = new Color(0.2f, 0.2f, 0.2f);
		burst.m_rimEnd = new Color(1, 0.2f, 0.2f);
		burst.m_burstSound = Clip("burst");
		burst.m_projectilePrefab = spike.transform;
		// The prefab array keeps this order: shooter, melee, suicide, burst.
		game.m_enemyPrefabs = new Transform[] { shooter.transform, melee.transform, suicide.transform, burst.transform };
	}
}
