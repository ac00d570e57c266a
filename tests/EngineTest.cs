using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one process-wide world, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine with the example's scene builders, fresh saved data, and no ad
/// or store ready.
/// </summary>
public abstract class EngineTest
{
	static readonly RuntimePlatform machine = Application.platform;

	protected EngineTest ()
	{
		EngineHost.Reset ();
		PlayerPrefs.DeleteAll ();
		GlobalScript.Instance = null;
		Application.platform = machine;
		Advertisement.SetReadyForTest (false, ShowResult.Failed);
		UM_InAppPurchaseManager.instance.SetForTest (false, null);
		UnityEngine.Random.InitState (1);
		Scenes.Register ();
	}

	protected static void Load (string sceneName)
	{
		SceneManager.LoadScene (sceneName);
		EngineHost.Frames (2);
	}

	/// <summary>Clicks the button at that path and runs a frame.</summary>
	protected static void Click (string path)
	{
		Scenes.Click (path);
		EngineHost.Frame ();
	}

	/// <summary>Runs frames until the condition holds; fails after the cap.</summary>
	protected static void RunUntil (Func<bool> condition, int maxFrames = 5000)
	{
		for (int i = 0; i < maxFrames; i++) {
			if (condition ()) {
				return;
			}
			EngineHost.Frame ();
		}
		Assert.Fail ("condition not reached in " + maxFrames + " frames");
	}
}
