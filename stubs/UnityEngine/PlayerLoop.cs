// Stand-in for the Unity engine's player loop: the host's one way in. The host runs one frame at a
// time and may press a key for the next frame. Start, Update, Awake and OnDestroy are found by
// reflection, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float resumeAt;
		}

		static readonly List<Routine> routines = new List<Routine> ();
		internal static readonly List<AsyncOperation> loading = new List<AsyncOperation> ();
		static KeyCode? pressedKey;

		public static void PressKey (KeyCode key)
		{
			pressedKey = key;
		}

		// One frame: Start once on each live behaviour before its first Update, then Update, then
		// each coroutine whose wait is over, then the scene loads. WaitForSeconds counts game time.
		public static void RunFrame (float deltaTime)
		{
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.keyDown = pressedKey;
			pressedKey = null;
			Routine[] waiting = routines.ToArray ();

			foreach (MonoBehaviour behaviour in LiveBehaviours ()) {
				if (!behaviour.started) {
					behaviour.started = true;
					Send (behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in LiveBehaviours ()) {
				Send (behaviour, "Update");
			}
			foreach (Routine routine in waiting) {
				if (routine.owner && routine.resumeAt <= Time.time) {
					Resume (routine);
				}
			}
			foreach (AsyncOperation operation in loading.ToArray ()) {
				operation.Step ();
			}
			Input.keyDown = null;
		}

		// Unloads the scene: every object not kept across loads gets OnDestroy and is gone.
		public static void Clear ()
		{
			foreach (GameObject gameObject in GameObject.all.ToArray ()) {
				if (gameObject.keptOnLoad) {
					continue;
				}
				foreach (Component component in gameObject.components) {
					if (component.awake) {
						Send (component, "OnDestroy");
					}
					component.destroyed = true;
				}
				gameObject.destroyed = true;
				GameObject.all.Remove (gameObject);
			}
			routines.RemoveAll (routine => !routine.owner);
			loading.Clear ();
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add (routine);
			// As in the engine, the coroutine runs at once up to its first yield.
			Resume (routine);
		}

		static void Resume (Routine routine)
		{
			if (!routine.body.MoveNext ()) {
				routines.Remove (routine);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.resumeAt = Time.time + (wait != null ? wait.seconds : 0);
		}

		static List<MonoBehaviour> LiveBehaviours ()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour> ();
			foreach (GameObject gameObject in GameObject.all.ToArray ()) {
				if (gameObject.activeSelf) {
					foreach (Component component in gameObject.components) {
						MonoBehaviour behaviour = component as MonoBehaviour;
						if (behaviour != null && behaviour.enabled && behaviour.awake) {
							live.Add (behaviour);
						}
					}
				}
			}
			return live;
		}

		internal static void Send (Component component, string message)
		{
			MethodInfo method = component.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method == null) {
				return;
			}
			try {
				method.Invoke (component, null);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
		}
	}
}
