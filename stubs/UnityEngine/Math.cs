// Stand-in for the engine's math types: real math, left-handed like the engine (y up, z forward).
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
		public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
		public static Vector3 operator -(Vector3 _a) { return new Vector3(-_a.x, -_a.y, -_a.z); }
		public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
		public static Vector3 operator *(float _d, Vector3 _a) { return _a * _d; }

		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }

		public Vector3 normalized
		{
			get
			{
				float length = magnitude;
				return length > 1e-5f ? this * (1 / length) : zero;
			}
		}

		public static float Dot(Vector3 _a, Vector3 _b) { return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z; }

		public static float Distance(Vector3 _a, Vector3 _b) { return (_a - _b).magnitude; }

		public static float Angle(Vector3 _from, Vector3 _to)
		{
			float lengths = _from.magnitude * _to.magnitude;
			if (lengths < 1e-10f)
				return 0;
			return (float)(Math.Acos(Math.Clamp(Dot(_from, _to) / lengths, -1, 1)) * Mathf.Rad2Deg);
		}

		public static Vector3 Reflect(Vector3 _direction, Vector3 _normal) { return _direction - _normal * (2 * Dot(_direction, _normal)); }

		public static Vector3 Lerp(Vector3 _a, Vector3 _b, float _t) { return _a + (_b - _a) * Mathf.Clamp01(_t); }

		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float _x, float _y, float _z, float _w) { x = _x; y = _y; z = _z; w = _w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion AngleAxis(float _angle, Vector3 _axis)
		{
			Vector3 axis = _axis.normalized;
			double half = _angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		// The engine turns about z, then x, then y.
		public static Quaternion Euler(float _x, float _y, float _z)
		{
			return AngleAxis(_y, Vector3.up) * AngleAxis(_x, new Vector3(1, 0, 0)) * AngleAxis(_z, Vector3.forward);
		}

		// Up is always the world's up, so the facing is a yaw and a pitch.
		public static Quaternion LookRotation(Vector3 _forward)
		{
			Vector3 f = _forward.normalized;
			if (f.magnitude == 0)
				return identity;
			return Euler((float)(-Math.Asin(Math.Clamp(f.y, -1, 1)) * Mathf.Rad2Deg), (float)(Math.Atan2(f.x, f.z) * Mathf.Rad2Deg), 0);
		}

		public static Quaternion Inverse(Quaternion _q) { return new Quaternion(-_q.x, -_q.y, -_q.z, _q.w); }

		static float Dot(Quaternion _a, Quaternion _b) { return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w; }

		public static float Angle(Quaternion _a, Quaternion _b)
		{
			return (float)(Math.Acos(Math.Min(Math.Abs(Dot(_a, _b)), 1)) * 2 * Mathf.Rad2Deg);
		}

		public static Quaternion RotateTowards(Quaternion _from, Quaternion _to, float _maxDegrees)
		{
			float angle = Angle(_from, _to);
			if (angle == 0)
				return _to;
			float t = Math.Min(1, _maxDegrees / angle);
			float dot = Dot(_from, _to);
			if (dot < 0)
			{
				_to = new Quaternion(-_to.x, -_to.y, -_to.z, -_to.w);
				dot = -dot;
			}
			double theta = Math.Acos(Math.Min(dot, 1));
			double sin = Math.Sin(theta);
			float a = sin < 1e-6 ? 1 - t : (float)(Math.Sin((1 - t) * theta) / sin);
			float b = sin < 1e-6 ? t : (float)(Math.Sin(t * theta) / sin);
			return new Quaternion(_from.x * a + _to.x * b, _from.y * a + _to.y * b, _from.z * a + _to.z * b, _from.w * a + _to.w * b);
		}

		public static Quaternion operator *(Quaternion _a, Quaternion _b)
		{
			return new Quaternion(
				_a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
				_a.w * _b.y - _a.x * _b.z + _a.y * _b.w + _a.z * _b.x,
				_a.w * _b.z + _a.x * _b.y - _a.y * _b.x + _a.z * _b.w,
				_a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
		}

		public static Vector3 operator *(Quaternion _q, Vector3 _v)
		{
			Quaternion r = _q * new Quaternion(_v.x, _v.y, _v.z, 0) * Inverse(_q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float _r, float _g, float _b) : this(_r, _g, _b, 1) { }
		public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }

		public static Color Lerp(Color _a, Color _b, float _t)
		{
			_t = Mathf.Clamp01(_t);
			return new Color(_a.r + (_b.r - _a.r) * _t, _a.g + (_b.g - _a.g) * _t, _a.b + (_b.b - _a.b) * _t, _a.a + (_b.a - _a.a) * _t);
		}

		public override string ToString() { return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float _x, float _y, float _width, float _height) { x = _x; y = _y; width = _width; height = _height; }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 _origin, Vector3 _direction) { origin = _origin; direction = _direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public Transform transform;
		public float distance;
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static float Sin(float _f) { return (float)Math.Sin(_f); }
		public static float Cos(float _f) { return (float)Math.Cos(_f); }
		public static float Max(float _a, float _b) { return Math.Max(_a, _b); }
		public static int Max(int _a, int _b) { return Math.Max(_a, _b); }
		public static float Min(float _a, float _b) { return Math.Min(_a, _b); }
		public static int Min(int _a, int _b) { return Math.Min(_a, _b); }
		public static float Clamp(float _value, float _min, float _max) { return Math.Max(_min, Math.Min(_max, _value)); }
		public static int Clamp(int _value, int _min, int _max) { return Math.Max(_min, Math.Min(_max, _value)); }
		public static float Clamp01(float _value) { return Clamp(_value, 0, 1); }
		public static int FloorToInt(float _f) { return (int)Math.Floor(_f); }
		public static int RoundToInt(float _f) { return (int)Math.Round(_f); }
		public static float Lerp(float _a, float _b, float _t) { return _a + (_b - _a) * Clamp01(_t); }
		public static float InverseLerp(float _a, float _b, float _value) { return _a == _b ? 0 : Clamp01((_value - _a) / (_b - _a)); }

		public static float MoveTowards(float _current, float _target, float _maxDelta)
		{
			return Math.Abs(_target - _current) <= _maxDelta ? _target : _current + Math.Sign(_target - _current) * _maxDelta;
		}
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();

		/// <summary>
		/// A seed gives System.Random's sequence, so seeded runs do not repeat the numbers the
		/// engine gives for that seed.
		/// </summary>
		public static int seed { set { s_random = new System.Random(value); } }
		/// <summary>
		/// NextDouble never returns 1, so neither value nor the float Range ever returns its upper
		/// bound, whereas the engine's can.
		/// </summary>
		public static float value { get { return (float)s_random.NextDouble(); } }
		public static float Range(float _min, float _max) { return _min + (_max - _min) * value; }
		public static int Range(int _min, int _max) { return _max <= _min ? _min : s_random.Next(_min, _max); }
	}
}
