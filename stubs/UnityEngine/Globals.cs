// Stand-in for the engine's global services: time, input, saved preferences, screen, levels,
// web requests and the console.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		public static float time;
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	// The host sets what is pressed, typed and where the mouse is for each frame.
	public static class Input
	{
		public static string inputString = string.Empty;
		public static Vector3 mousePosition;
		internal static HashSet<string> s_down = new HashSet<string>();
		internal static HashSet<string> s_up = new HashSet<string>();
		internal static Dictionary<string, float> s_axes = new Dictionary<string, float>();

		public static bool GetKeyDown(KeyCode _key) { return s_down.Contains(_key.ToString()); }
		public static bool GetButtonDown(string _name) { return s_down.Contains(_name); }
		public static bool GetButtonUp(string _name) { return s_up.Contains(_name); }

		public static float GetAxis(string _name)
		{
			float value;
			return s_axes.TryGetValue(_name, out value) ? value : 0;
		}
	}

	// Kept in memory for the life of the process.
	public static class PlayerPrefs
	{
		internal static SortedDictionary<string, object> s_values = new SortedDictionary<string, object>();

		static T Get<T>(string _key, T _default)
		{
			object value;
			return s_values.TryGetValue(_key, out value) && value is T ? (T)value : _default;
		}

		public static int GetInt(string _key) { return Get(_key, 0); }
		public static int GetInt(string _key, int _default) { return Get(_key, _default); }
		public static float GetFloat(string _key) { return Get(_key, 0f); }
		public static float GetFloat(string _key, float _default) { return Get(_key, _default); }
		public static string GetString(string _key) { return Get(_key, string.Empty); }
		public static string GetString(string _key, string _default) { return Get(_key, _default); }
		public static void SetInt(string _key, int _value) { s_values[_key] = _value; }
		public static void SetFloat(string _key, float _value) { s_values[_key] = _value; }
		public static void SetString(string _key, string _value) { s_values[_key] = _value; }
		public static bool HasKey(string _key) { return s_values.ContainsKey(_key); }
		public static void DeleteAll() { s_values.Clear(); }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 800; } }
		public static bool showCursor = true;
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
		public static string loadedLevelName;

		public static bool isWebPlayer { get { return false; } }

		// Loads at the end of the frame.
		public static void LoadLevel(string _name) { Host.s_pendingLevel = _name; }

		public static bool CanStreamedLevelBeLoaded(string _name) { return Host.s_levels.ContainsKey(_name); }
		public static float GetStreamProgressForLevel(string _name) { return CanStreamedLevelBeLoaded(_name) ? 1 : 0; }
		public static void Quit() { Host.s_quit = true; }
	}

	// A real HTTP GET, started at once; the error is null on a 2xx answer.
	public class WWW
	{
		static HttpClient s_client = new HttpClient();
		Task m_request;
		public string text;
		public string error;

		// Frames run faster than real time, so the request is answered, within 5 s, before the game goes
		// on, and requests reach the server in the game's order.
		public WWW(string _url) { m_request = Fetch(_url); m_request.Wait(5000); }

		async Task Fetch(string _url)
		{
			try
			{
				HttpResponseMessage response = await s_client.GetAsync(_url).ConfigureAwait(false);
				text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
				error = response.IsSuccessStatusCode ? null : ((int)response.StatusCode).ToString() + " " + response.ReasonPhrase;
			}
			catch (Exception exception)
			{
				text = string.Empty;
				error = exception.Message;
			}
		}

		public bool isDone { get { return m_request.IsCompleted; } }
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0,
		ASCIICapable = 1
	}

	// This host has no touch keyboard, so Open gives none.
	public class TouchScreenKeyboard
	{
		public bool done;
		public string text;

		public static TouchScreenKeyboard Open(string _text, TouchScreenKeyboardType _type) { return null; }
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public static class Debug
	{
		public static void Log(object _message) { Console.WriteLine(_message); }
		public static void LogError(object _message) { Console.WriteLine("error: " + _message); }
	}
}

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static int parseInt(string _value) { return int.Parse(_value); }
	}
}
