using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The game's state is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts from empty saved data, builds the example's menu scene and drives it through the
// player loop. What the engine stand-in logs (ads, sounds, scene loads) is read from the console.
public abstract class SceneTest : IDisposable
{
	static readonly string prefsFile = Path.Combine (Path.GetTempPath (), "menu-tests-" + Guid.NewGuid () + ".txt");
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter log = new StringWriter ();
	protected MenuManager menu;

	protected SceneTest ()
	{
		Environment.SetEnvironmentVariable ("PLAYERPREFS_FILE", prefsFile);
		PlayerPrefs.DeleteAll ();
		Console.SetOut (log);
	}

	// Builds the scene anew, as a restart does, and runs its first frame.
	protected void Start ()
	{
		menu = Example.BuildScene ();
		Frame ();
	}

	protected void Frame (int count = 1)
	{
		for (int i = 0; i < count; i++) {
			PlayerLoop.RunFrame (Example.FRAME_SECONDS);
		}
	}

	protected int Logged (string text)
	{
		return Regex.Matches (log.ToString (), Regex.Escape (text)).Count;
	}

	public void Dispose ()
	{
		Console.SetOut (console);
		File.Delete (prefsFile);
	}
}
