// Stand-in for the engine's components. Colliders and the camera do real geometry; rendering,
// animation, sound and particles only hold their state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
	}

	// A box given by its centre and size in the object's space.
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		public bool Raycast(Ray _ray, out RaycastHit _hit, float _distance) { return Cast(_ray, 0, _distance, out _hit); }

		// The ray against the box grown by the radius; a ray that starts inside hits nothing.
		internal bool Cast(Ray _ray, float _radius, float _distance, out RaycastHit _hit)
		{
			_hit = new RaycastHit();
			Quaternion inverse = Quaternion.Inverse(transform.rotation);
			Vector3 o = inverse * (_ray.origin - transform.position) - center;
			Vector3 d = inverse * _ray.direction;
			float[] origin = { o.x, o.y, o.z };
			float[] direction = { d.x, d.y, d.z };
			float[] half = { size.x * 0.5f + _radius, size.y * 0.5f + _radius, size.z * 0.5f + _radius };
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			float[] normal = new float[3];
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(direction[i]) < 1e-6f)
				{
					if (Math.Abs(origin[i]) > half[i])
						return false;
					continue;
				}
				float t1 = (-half[i] - origin[i]) / direction[i];
				float t2 = (half[i] - origin[i]) / direction[i];
				if (Math.Min(t1, t2) > near)
				{
					near = Math.Min(t1, t2);
					normal = new float[3];
					normal[i] = -Math.Sign(direction[i]);
				}
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || near < 0 || near > _distance)
				return false;
			_hit.distance = near;
			_hit.point = _ray.origin + _ray.direction * near;
			_hit.normal = transform.rotation * new Vector3(normal[0], normal[1], normal[2]);
			_hit.transform = transform;
			return true;
		}
	}

	public static class Physics
	{
		// The nearest enabled collider of an active object along the way.
		public static bool SphereCast(Vector3 _origin, float _radius, Vector3 _direction, out RaycastHit _hit, float _distance)
		{
			_hit = new RaycastHit();
			bool found = false;
			foreach (GameObject gameObject in Host.s_objects.ToArray())
			{
				Collider collider = gameObject.GetComponent<Collider>();
				RaycastHit hit;
				if (gameObject.m_active && collider && collider.enabled && collider.Cast(new Ray(_origin, _direction), _radius, _distance, out hit) && (!found || hit.distance < _hit.distance))
				{
					_hit = hit;
					found = true;
				}
			}
			return found;
		}
	}

	public class Material
	{
		Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Color GetColor(string _name)
		{
			Color color;
			return m_colors.TryGetValue(_name, out color) ? color : Color.white;
		}

		public void SetColor(string _name, Color _color) { m_colors[_name] = _color; }

		internal Material Copy()
		{
			Material copy = new Material();
			copy.m_colors = new Dictionary<string, Color>(m_colors);
			return copy;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		internal override Component Copy()
		{
			Renderer copy = (Renderer)base.Copy();
			copy.material = material.Copy();
			return copy;
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Texture2D : Object
	{
	}

	public class GUITexture : Behaviour
	{
		public Texture2D texture;
		public Rect pixelInset;
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	public class AnimationState
	{
		public int layer;
		public AnimationBlendMode blendMode;
		public float speed = 1;
		public bool enabled;
		public float weight;
		public float time;
		public float length = 1;

		public float normalizedTime { get { return time / length; } set { time = value * length; } }

		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	// Holds which states play; nothing advances them but the scripts.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

		public AnimationState this[string _name]
		{
			get
			{
				AnimationState state;
				// In this stub an unknown name creates a new stopped state. Unity returns null for
				// a clip the component does not have.
				if (!m_states.TryGetValue(_name, out state))
					m_states[_name] = state = new AnimationState();
				return state;
			}
		}

		public IEnumerable<string> playing
		{
			get
			{
				foreach (KeyValuePair<string, AnimationState> state in m_states)
					if (state.Value.enabled)
						yield return state.Key;
			}
		}

		public void Play() { Play("default"); }

		// Stops the other states of the same layer.
		public void Play(string _name)
		{
			AnimationState played = this[_name];
			foreach (AnimationState state in m_states.Values)
				if (state.layer == played.layer)
					state.enabled = false;
			played.enabled = true;
			played.weight = 1;
		}

		/// <summary>
		/// The fade length is ignored here and the state plays at once. Unity blends over that
		/// time.
		/// </summary>
		public void CrossFade(string _name, float _fadeLength) { Play(_name); }
		public void Rewind(string _name) { this[_name].time = 0; }
		/// <summary>
		/// This Sample does nothing. Unity applies the current states to the object.
		/// </summary>
		public void Sample() { }
		public bool IsPlaying(string _name) { return this[_name].enabled; }

		internal override Component Copy()
		{
			Animation copy = (Animation)base.Copy();
			copy.m_states = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> state in m_states)
				copy.m_states[state.Key] = state.Value.Copy();
			return copy;
		}
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute;
		public float minDistance = 1;
		public bool isPlaying;

		/// <summary>
		/// Here isPlaying stays true until Stop is called. In Unity it turns false when the clip
		/// ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	// Counts the particles emitted since the last clear.
	public class ParticleEmitter : Component
	{
		public int particleCount;

		/// <summary>
		/// Emit only counts here. Unity creates the particle.
		/// </summary>
		public void Emit(Vector3 _position, Vector3 _velocity, float _size, float _energy, Color _color) { particleCount++; }
		public void Emit(Vector3 _position, Vector3 _velocity, float _size, float _energy, Color _color, float _rotation, float _angularVelocity) { particleCount++; }
		public void ClearParticles() { particleCount = 0; }
	}

	// Orthographic, as the game's cameras are.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
				return camera ? camera.GetComponent<Camera>() : null;
			}
		}

		float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 _position)
		{
			Vector3 offset = new Vector3((_position.x / Screen.width * 2 - 1) * halfWidth, (_position.y / Screen.height * 2 - 1) * orthographicSize, 0);
			return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 _position)
		{
			Vector3 local = transform.InverseTransformPoint(_position);
			return new Vector3((local.x / halfWidth + 1) * 0.5f * Screen.width, (local.y / orthographicSize + 1) * 0.5f * Screen.height, local.z);
		}
	}
}
