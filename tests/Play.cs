using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example's levels as the program joins them, with the example's own commands.
public static class Play
{
	// A fresh level with no saved preferences; online against a new score server when one is given.
	public static void Start(string _level, LeaderboardServer _server = null)
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Screen.showCursor = true;
		UnityEngine.Random.seed = 1;
		Time.time = 0;
		Do("axis 0 0", "mouse 0 0");
		Scenes.Register(null);
		if (_server != null)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			_server.Start(port);
			Scenes.Register("http://127.0.0.1:" + port + "/");
		}
		Host.Load(_level);
	}

	public static string Do(params string[] _commands)
	{
		string shown = string.Empty;
		foreach (string command in _commands)
			shown += Program.Run(command);
		return shown;
	}

	// Posts a score through the game's own address, as that handle.
	public static void Post(string _name, int _score)
	{
		PlayerPrefs.SetString("handle", _name);
		new WWW(Leaderboard.ScoreURL(_score));
	}

	public static GameObject Find(string _name)
	{
		return Host.Find(_name);
	}

	public static T Get<T>(string _name) where T : Component
	{
		return Host.Find(_name).GetComponent<T>();
	}

	public static string Text(string _name)
	{
		return Get<TextMesh>(_name).text;
	}

	static System.Reflection.FieldInfo Lookup(object _script, string _field)
	{
		return _script.GetType().GetField(_field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
	}

	public static T Field<T>(object _script, string _field)
	{
		return (T)Lookup(_script, _field).GetValue(_script);
	}

	public static void SetField(object _script, string _field, object _value)
	{
		Lookup(_script, _field).SetValue(_script, _value);
	}

	// Starts play from behind the how-to-play picture.
	public static gameManagerScript Game()
	{
		Start("main");
		Do("press Fire");
		return Get<gameManagerScript>("gameManager");
	}

	// Play with the spawning stopped and the field cleared, for one enemy at a time.
	public static gameManagerScript Quiet()
	{
		gameManagerScript game = Game();
		game.enabled = false;
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy"))
			UnityEngine.Object.Destroy(enemy);
		Do("wait 0.04");
		return game;
	}

	public static T Spawn<T>(EnemyType _type, Vector3 _position, float _yaw) where T : Component
	{
		Transform prefab = Get<gameManagerScript>("gameManager").m_enemyPrefabs[(int)_type];
		return ((Transform)UnityEngine.Object.Instantiate(prefab, _position, Quaternion.Euler(0, _yaw, 0))).GetComponent<T>();
	}

	public static int Count(string _name)
	{
		int count = 0;
		foreach (GameObject shown in Host.activeObjects)
			if (shown.name == _name)
				count++;
		return count;
	}

	public static GameObject Player()
	{
		return GameObject.FindWithTag("Player");
	}
}
