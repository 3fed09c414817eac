// Stand-in for the engine's player loop: the levels, the frames and the input that the example
// and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unlike the engine, where deltaTime follows the real length of each frame, every frame here
	/// lasts the same 0.02 s times timeScale, and FixedUpdate runs once per frame rather than as
	/// many times as fixed steps fit.
	/// </summary>
	public static class Host
	{
		public const float s_frameTime = 0.02f;
		public static bool s_quit;
		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		internal static Dictionary<string, Action> s_levels = new Dictionary<string, Action>();
		internal static string s_pendingLevel;
		internal static bool s_loading;
		internal static int s_frame;
		static HashSet<string> s_pressed = new HashSet<string>();
		static List<GameObject> s_clicks = new List<GameObject>();
		static string s_typed = string.Empty;

		public static IEnumerable<GameObject> activeObjects { get { return s_objects.FindAll(_object => _object.m_active); } }
		public static IEnumerable<KeyValuePair<string, object>> prefs { get { return PlayerPrefs.s_values; } }

		public static void RegisterLevel(string _name, Action _build) { s_levels[_name] = _build; }

		// Every object goes, the level's builder runs, then the scripts of active objects wake.
		public static void Load(string _name)
		{
			foreach (GameObject gameObject in s_objects.ToArray())
				gameObject.DestroyNow();
			s_coroutines.Clear();
			s_destroys.Clear();
			s_pendingLevel = null;
			s_loading = true;
			s_levels[_name]();
			s_loading = false;
			Application.loadedLevelName = _name;
			foreach (GameObject gameObject in s_objects.ToArray())
				if (gameObject.m_active)
					foreach (Component component in gameObject.m_components.ToArray())
						Awake(component);
		}

		public static GameObject Find(string _name) { return s_objects.Find(_object => _object.m_active && _object.name == _name); }

		// Button or key name: down for the next frame, up for the one after.
		public static void Press(string _name) { s_pressed.Add(_name); }

		public static void SetAxis(string _name, float _value) { Input.s_axes[_name] = _value; }

		public static void TypeText(string _text) { s_typed += _text; }

		// The mouse goes over the object, _right units right of its origin, and presses Fire there.
		public static void Click(GameObject _object, float _right)
		{
			Vector3 position = _object.transform.position + _object.transform.rotation * new Vector3(_right, 0, 0);
			Input.mousePosition = Camera.main.WorldToScreenPoint(position);
			s_clicks.Add(_object);
			Press("Fire");
		}

		internal static void Awake(Component _component)
		{
			MonoBehaviour script = _component as MonoBehaviour;
			if (script == null || script.m_awoken)
				return;
			script.m_awoken = true;
			Run(script, "Awake");
		}

		static void Run(MonoBehaviour _script, string _method)
		{
			MethodInfo method = _script.GetType().GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method != null)
				Call(_script, method, null);
		}

		internal static void Call(Component _component, MethodInfo _method, object[] _arguments)
		{
			object result = _method.Invoke(_component, BindingFlags.DoNotWrapExceptions, null, _arguments, null);
			if (result is IEnumerator)
				((MonoBehaviour)_component).StartCoroutine((IEnumerator)result);
		}

		static bool Runs(MonoBehaviour _script) { return _script && _script.enabled && _script.gameObject.m_active; }

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject gameObject in s_objects.ToArray())
				foreach (Component component in gameObject.m_components)
					if (component is MonoBehaviour)
						scripts.Add((MonoBehaviour)component);
			return scripts;
		}

		static void Each(string _method)
		{
			foreach (MonoBehaviour script in Scripts())
				if (script.m_started && Runs(script))
					Run(script, _method);
		}

		public static void Frame()
		{
			s_frame++;
			Time.deltaTime = s_frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.s_up = Input.s_down;
			Input.s_down = s_pressed;
			s_pressed = new HashSet<string>();
			Input.inputString = s_typed;
			s_typed = string.Empty;

			foreach (MonoBehaviour script in Scripts())
			{
				if (!script.m_started && Runs(script))
				{
					script.m_started = true;
					Run(script, "Start");
				}
			}
			if (Time.timeScale != 0)
			{
				Each("FixedUpdate");
				foreach (GameObject gameObject in s_objects.ToArray())
				{
					Rigidbody body = gameObject.GetComponent<Rigidbody>();
					if (gameObject.m_active && body && !body.isKinematic)
						gameObject.transform.position = gameObject.transform.position + body.velocity * Time.deltaTime;
				}
			}
			foreach (GameObject clicked in s_clicks.ToArray())
			{
				Collider collider = clicked.GetComponent<Collider>();
				if (clicked && clicked.m_active && collider && collider.enabled)
					clicked.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			}
			s_clicks.Clear();
			Each("Update");
			foreach (Coroutine coroutine in s_coroutines.ToArray())
			{
				if (!coroutine.m_owner || !coroutine.m_owner.gameObject.m_active)
					s_coroutines.Remove(coroutine);
				else if (coroutine.Ready())
				{
					coroutine.Step();
					if (coroutine.m_done)
						s_coroutines.Remove(coroutine);
				}
			}
			Each("LateUpdate");
			foreach (KeyValuePair<Object, float> destroy in s_destroys.ToArray())
			{
				if (destroy.Value <= Time.time)
				{
					s_destroys.Remove(destroy);
					if (destroy.Key)
						destroy.Key.DestroyNow();
				}
			}
			if (s_pendingLevel != null)
				Load(s_pendingLevel);
		}
	}
}
