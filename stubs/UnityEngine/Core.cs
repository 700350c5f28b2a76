// Stand-in for the Unity engine, not the engine itself: maths, time, input, logging, sound and
// placeholder assets, with only the members that the game's scripts call.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public static readonly Vector3 up = new Vector3 (0, 1, 0);

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}
	}

	// Only the Euler angles are kept: the menu copies rotations and never composes them.
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public Quaternion (Vector3 eulerAngles)
		{
			this.eulerAngles = eulerAngles;
		}
	}

	public static class Mathf
	{
		public static int Clamp (int value, int min, int max)
		{
			return value < min ? min : (value > max ? max : value);
		}

		public static float Lerp (float a, float b, float t)
		{
			t = t < 0 ? 0 : (t > 1 ? 1 : t);
			return a + (b - a) * t;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum KeyCode
	{
		LeftArrow,
		RightArrow,
		Escape
	}

	public static class Input
	{
		internal static KeyCode? keyDown;

		public static bool GetKeyDown (KeyCode key)
		{
			return keyDown == key;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random ();

		// The upper bound is exclusive, as for the engine's int version.
		public static int Range (int min, int max)
		{
			return generator.Next (min, max);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	// Blank placeholder art: only a name.
	public class Texture : Object
	{
		public Texture (string name)
		{
			this.name = name;
		}
	}

	public class Sprite : Object
	{
		public Sprite (string name)
		{
			this.name = name;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	// Nothing is played: each play logs the clip's name.
	public class AudioClip : Object
	{
		public AudioClip (string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play ()
		{
			Debug.Log ("Sound: " + clip.name);
		}

		public void PlayOneShot (AudioClip clip)
		{
			Debug.Log ("Sound: " + clip.name);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header)
		{
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute (float min, float max)
		{
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspectorAttribute : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute (float height)
		{
		}
	}
}
