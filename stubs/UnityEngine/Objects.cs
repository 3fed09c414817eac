// Stand-in for the engine's object model: objects, components, scripts and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name;
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		// False for null and for destroyed objects, as the scripts' "if (m_anim)" expects.
		public static implicit operator bool(Object _object) { return _object != null && !_object.m_destroyed; }

		public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation)
		{
			GameObject source = _original as GameObject ?? ((Component)_original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Copy(source, null, copies);
			foreach (Object part in copies.Values)
				if (part is Component && !(part is Transform))
					Remap(part, copies);
			copy.transform.position = _position;
			copy.transform.rotation = _rotation;
			// The copy is always made active, even from an inactive original, whereas the engine's
			// Instantiate keeps the original's active state.
			copy.SetActiveRecursively(true);
			return copies[_original];
		}

		static GameObject Copy(GameObject _source, Transform _parent, Dictionary<Object, Object> _copies)
		{
			GameObject copy = new GameObject(_source.name);
			copy.tag = _source.tag;
			copy.m_active = false;
			copy.transform.parent = _parent;
			copy.transform.localPosition = _source.transform.localPosition;
			copy.transform.localRotation = _source.transform.localRotation;
			_copies[_source] = copy;
			_copies[_source.transform] = copy.transform;
			foreach (Component component in _source.m_components)
			{
				if (component is Transform)
					continue;
				// MemberwiseClone copies every field, private and non-serialized ones included,
				// while the engine's Instantiate copies only serialized fields and leaves the rest
				// at their defaults.
				Component part = component.Copy();
				part.gameObject = copy;
				copy.m_components.Add(part);
				_copies[component] = part;
			}
			foreach (Transform child in _source.transform)
				Copy(child.gameObject, copy.transform, _copies);
			return copy;
		}

		// Fields of a copy that point into the original point at the copy's own parts.
		static void Remap(Object _part, Dictionary<Object, Object> _copies)
		{
			for (Type type = _part.GetType(); type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(_part);
					Object copy;
					// Only fields holding an object or an array of objects are pointed at the
					// copy; references inside lists or other containers still point at the
					// original, whereas the engine also remaps serialized lists.
					if (value is Object && _copies.TryGetValue((Object)value, out copy))
						field.SetValue(_part, copy);
					else if (value is Object[])
					{
						Array list = (Array)((Array)value).Clone();
						for (int i = 0; i < list.Length; i++)
							if (list.GetValue(i) is Object && _copies.TryGetValue((Object)list.GetValue(i), out copy))
								list.SetValue(copy, i);
						field.SetValue(_part, list);
					}
				}
			}
		}

		public static void Destroy(Object _object) { Destroy(_object, 0); }

		public static void Destroy(Object _object, float _seconds) { Host.s_destroys.Add(new KeyValuePair<Object, float>(_object, Time.time + _seconds)); }

		internal virtual void DestroyNow() { m_destroyed = true; }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool m_active = true;
		internal List<Component> m_components = new List<Component>();
		public Transform transform;

		public GameObject(string _name)
		{
			name = _name;
			transform = new Transform();
			transform.gameObject = this;
			m_components.Add(transform);
			Host.s_objects.Add(this);
		}

		// Each object has its own flag; scripts that have not woken wake when it is set.
		public bool active
		{
			get { return m_active; }
			set
			{
				// Neither OnEnable nor OnDisable is sent when the flag changes, unlike the engine.
				m_active = value;
				if (value && !Host.s_loading)
					foreach (Component component in m_components.ToArray())
						Host.Awake(component);
			}
		}

		public void SetActiveRecursively(bool _state)
		{
			active = _state;
			foreach (Transform child in transform)
				child.gameObject.SetActiveRecursively(_state);
		}

		public Component GetComponent(Type _type) { return m_components.Find(_type.IsInstanceOfType); }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component AddComponent(Type _type)
		{
			Component component = (Component)Activator.CreateInstance(_type);
			component.gameObject = this;
			m_components.Add(component);
			if (m_active && !Host.s_loading)
				Host.Awake(component);
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public void SendMessage(string _method) { SendMessage(_method, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string _method, object _value) { SendMessage(_method, _value, SendMessageOptions.RequireReceiver); }

		// Calls the method on every script of the object, with the value where it takes one.
		public void SendMessage(string _method, object _value, SendMessageOptions _options)
		{
			bool received = false;
			foreach (Component component in m_components.ToArray())
			{
				if (!(component is MonoBehaviour))
					continue;
				foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (method.Name != _method || method.GetParameters().Length > 1)
						continue;
					Host.Call(component, method, method.GetParameters().Length == 0 ? null : new object[] { _value });
					received = true;
					break;
				}
			}
			if (!received && _options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + _method + " has no receiver on " + name);
		}

		public static GameObject FindWithTag(string _tag) { return FindGameObjectWithTag(_tag); }

		public static GameObject FindGameObjectWithTag(string _tag)
		{
			GameObject[] found = FindGameObjectsWithTag(_tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string _tag)
		{
			// Any tag string is accepted, and one that no object carries gives an empty array; the
			// engine throws for a tag that is not defined.
			return Host.s_objects.FindAll(_object => _object.m_active && !_object.m_destroyed && _object.tag == _tag).ToArray();
		}

		internal override void DestroyNow()
		{
			// No OnDestroy is sent to the object's scripts, unlike the engine.
			base.DestroyNow();
			foreach (Component component in m_components)
				component.m_destroyed = true;
			foreach (Transform child in transform)
				child.gameObject.DestroyNow();
			transform.parent = null;
			Host.s_objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Component GetComponent(Type _type) { return gameObject.GetComponent(_type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string _tag) { return gameObject.tag == _tag; }
		public void SendMessage(string _method) { gameObject.SendMessage(_method); }
		public void SendMessage(string _method, object _value) { gameObject.SendMessage(_method, _value); }
		public void SendMessage(string _method, object _value, SendMessageOptions _options) { gameObject.SendMessage(_method, _value, _options); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		internal virtual Component Copy() { return (Component)MemberwiseClone(); }

		internal override void DestroyNow()
		{
			base.DestroyNow();
			gameObject.m_components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;

		// Runs the routine up to its first yield at once; the frame resumes it from there.
		public Coroutine StartCoroutine(IEnumerator _routine)
		{
			Coroutine coroutine = new Coroutine(this, _routine);
			coroutine.Step();
			if (!coroutine.m_done)
				Host.s_coroutines.Add(coroutine);
			return coroutine;
		}

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.m_awoken = false;
			copy.m_started = false;
			return copy;
		}
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float _seconds) { m_seconds = _seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		IEnumerator m_routine;
		internal bool m_done;
		int m_frame;
		float m_until;

		internal Coroutine(MonoBehaviour _owner, IEnumerator _routine) { m_owner = _owner; m_routine = _routine; }

		// Resumes no earlier than the frame after the last yield, once what it waits for is over.
		internal bool Ready()
		{
			object wait = m_routine.Current;
			if (m_frame == Host.s_frame)
				return false;
			if (wait is WaitForSeconds)
				return Time.time >= m_until;
			if (wait is WWW)
				return ((WWW)wait).isDone;
			if (wait is Coroutine)
				return ((Coroutine)wait).m_done;
			return true;
		}

		internal void Step()
		{
			m_done = !m_routine.MoveNext();
			m_frame = Host.s_frame;
			if (m_routine.Current is WaitForSeconds)
				m_until = Time.time + ((WaitForSeconds)m_routine.Current).m_seconds;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform m_parent;
		List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get { return m_parent ? m_parent.position + m_parent.rotation * localPosition : localPosition; }
			set { localPosition = m_parent ? Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position) : value; }
		}

		public Quaternion rotation
		{
			get { return m_parent ? m_parent.rotation * localRotation : localRotation; }
			set { localRotation = m_parent ? Quaternion.Inverse(m_parent.rotation) * value : value; }
		}

		// Keeps the world position and rotation, as the engine does.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if (m_parent != null)
					m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null)
					value.m_children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int _index) { return m_children[_index]; }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		public Vector3 TransformDirection(Vector3 _direction) { return rotation * _direction; }
		public Vector3 InverseTransformPoint(Vector3 _position) { return Quaternion.Inverse(rotation) * (_position - position); }
	}
}
