// Stand-in for the Unity engine's scene loading, not the engine itself: no scene is built. A load's
// progress rises a tenth a frame to 0.9 and holds there while allowSceneActivation is false; once it
// is true the scene counts as loaded, and a log line names it.
using System;

namespace UnityEngine
{
	public class AsyncOperation
	{
		readonly string sceneName;
		int frames;

		public float progress { get; private set; }
		public bool isDone { get; private set; }
		public bool allowSceneActivation = true;

		internal AsyncOperation (string sceneName)
		{
			this.sceneName = sceneName;
		}

		internal void Step ()
		{
			frames++;
			progress = Math.Min (0.9f, frames * 0.1f);
			if (progress >= 0.9f && allowSceneActivation) {
				progress = 1;
				isDone = true;
				PlayerLoop.loading.Remove (this);
				Debug.Log ("Scene loaded: " + sceneName);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync (string sceneName)
		{
			AsyncOperation operation = new AsyncOperation (sceneName);
			PlayerLoop.loading.Add (operation);
			return operation;
		}
	}
}
