// Stand-in for the Unity engine, not the engine itself: objects, components and the transform,
// with only the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		internal bool keptOnLoad;

		// As in the engine, a destroyed object counts as false in a condition.
		public static implicit operator bool (Object o)
		{
			return !ReferenceEquals (o, null) && !o.destroyed;
		}

		public static void DontDestroyOnLoad (Object target)
		{
			target.keptOnLoad = true;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject> ();
		internal readonly List<Component> components = new List<Component> ();
		public Transform transform = new Transform ();
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			all.Add (this);
		}

		public bool activeSelf {
			get { return active; }
		}

		public void SetActive (bool value)
		{
			active = value;
			// A component added while its object was inactive wakes when the object is first active.
			if (active) {
				foreach (Component component in components.ToArray ()) {
					component.Awaken ();
				}
			}
		}

		public T AddComponent<T> () where T : Component
		{
			T component = Activator.CreateInstance<T> ();
			component.name = name;
			component.gameObject = this;
			components.Add (component);
			if (active) {
				component.Awaken ();
			}
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awake;

		internal void Awaken ()
		{
			if (!awake) {
				awake = true;
				PlayerLoop.Send (this, "Awake");
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine (IEnumerator routine)
		{
			PlayerLoop.StartCoroutine (this, routine);
		}
	}

	// Plain angle bookkeeping: the rotation is kept as Euler angles in degrees, each in 0..360.
	public class Transform
	{
		public Vector3 eulerAngles;

		public Quaternion rotation {
			get { return new Quaternion (eulerAngles); }
			set { eulerAngles = value.eulerAngles; }
		}

		public void Rotate (Vector3 angles)
		{
			Vector3 sum = eulerAngles + angles;
			eulerAngles = new Vector3 (Wrap (sum.x), Wrap (sum.y), Wrap (sum.z));
		}

		static float Wrap (float angle)
		{
			return ((angle % 360f) + 360f) % 360f;
		}
	}
}
