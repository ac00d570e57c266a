/*
 * Builds single components on new GameObjects, or through the global objects, and steps the engine
 * to check fading, split-screen cameras, screen scaling, pose latching, screenshots and ad
 * buttons. Each test creates what it needs, drives it with EngineHost frames, RunFor or GUI
 * clicks, and reads the fields afterwards. The screenshot test moves the working directory to a
 * temporary folder and restores it in finally.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using SFGI;
using Xunit;

public class PartsTests : EngineTest
{
	[Fact]
	public void FadeOpensAndLoadingLabelHoldsFinishWhileBlack ()
	{
		// Creates the global objects before reading them. The opening fade must finish within 60
		// frames and hide its sprite.
		GlobalScript.Instance.sceneFlow.CheckGlobalScript ();
		GlobalObjects global = SceneFlow.GetGlobalObjects ();
		EffectUI effect = global.GetEffectUI ();
		RunUntil (global.IsFadeFinish, 60);
		Assert.False (effect.fadeSprite.gameObject.activeSelf);

		// Fade out with the loading label on. At full black the fade still counts as unfinished
		// and the label is fully visible; it finishes within ten more frames.
		global.StartFade (false, 0f);
		global.SetNowLoading (true);
		RunUntil (() => effect.fadeSprite.color.a >= 1f, 60);
		Assert.False (global.IsFadeFinish ());
		Assert.Equal (1f, effect.nowloadingLabel.color.a);
		RunUntil (global.IsFadeFinish, 10);

		// A fade with no loading label clears too.
		effect.nowloadingLabel = null;
		// ClearFade with no label assigned still hides the sprite.
		effect.ClearFade ();
		Assert.False (effect.fadeSprite.gameObject.activeSelf);
	}

	/// <summary>
	/// The film component shares a GameObject with the camera it hands back, so the camera rect and
	/// the SasaFilmTRS values are read as a pair.
	/// </summary>
	static SasaFilmTRS FilmCamera (string name, out Camera camera)
	{
		GameObject gameObject = new GameObject (name);
		camera = gameObject.AddComponent<Camera> ();
		return gameObject.AddComponent<SasaFilmTRS> ();
	}

	[Fact]
	public void SplitCameraPlayMovesSplitAndStopRestores ()
	{
		Camera top, down;
		SasaFilmTRS topFilm = FilmCamera ("Top", out top), downFilm = FilmCamera ("Down", out down);
		SplitCamera split = new GameObject ("Split").AddComponent<SplitCamera> ();
		split.topCamera = top;
		split.downCamera = down;
		EngineHost.Frame ();

		split.Play ();
		EngineHost.Frame ();
		// Just after Play only the top camera draws, at full height.
		Assert.False (down.enabled);
		Assert.Equal (1f, top.rect.height);

		EngineHost.RunFor (0.5f);
		// For example, with s = 0.4: the down camera has height 0.4, postScale.y 2.5 and
		// translate.y -0.6. The top camera has y 0.4, height 0.6, postScale.x about 1.667 and
		// translate.y 0.4.
		float s = split.splitValue;
		Assert.InRange (s, 0.3f, 0.45f);
		Assert.Equal (s, down.rect.height, 4);
		Assert.Equal (1f / s, downFilm.postScale.y, 4);
		Assert.Equal (s - 1f, downFilm.translate.y, 4);
		Assert.Equal (s, top.rect.y, 4);
		Assert.Equal (1f - s, top.rect.height, 4);
		Assert.Equal (1f / (1f - s), topFilm.postScale.x, 4);
		Assert.Equal (s, topFilm.translate.y, 4);
		EngineHost.Frame ();
		// The split keeps growing each frame while playing.
		Assert.True (split.splitValue > s);

		// Stop leaves the down camera alone at full height with a scale of 1.
		split.Stop ();
		EngineHost.Frame ();
		Assert.False (top.enabled);
		Assert.True (down.enabled);
		Assert.Equal (1f, down.rect.height);
		Assert.Equal (1f, downFilm.postScale.x);
	}

	[Fact]
	public void ScreenScalerFitsAspectOrStretches ()
	{
		// 1280x720 screen over a 640x480 base: 2 across, 1.5 down.
		GameObject baseObject = new GameObject ("Base");
		baseObject.transform.localScale = new Vector3 (640, 480, 1);
		ScreenScaler scaler = new GameObject ("Scaled").AddComponent<ScreenScaler> ();
		scaler.baseObject = baseObject;
		EngineHost.Frame ();
		// Aspect fit uses the smaller factor, 1.5, on all three axes. Without it, x and y take 2
		// and 1.5, and z stays 1.
		Assert.Equal (new Vector3 (1.5f, 1.5f, 1.5f), scaler.transform.localScale);

		scaler.aspectFit = false;
		EngineHost.Frame ();
		Assert.Equal (new Vector3 (2f, 1.5f, 1f), scaler.transform.localScale);
	}

	[Fact]
	public void AnimationLatchPinsPoseForFourFrames ()
	{
		GameObject body = new GameObject ("Body");
		AnimationLatch latch = body.AddComponent<AnimationLatch> ();
		EngineHost.Frame ();
		// The latch stays disabled until it is started.
		Assert.False (latch.enabled);

		Vector3 pose = new Vector3 (1, 2, 3), animated = new Vector3 (5, 0, 0);
		body.transform.localPosition = pose;
		// The pose held is the position at start. After four frames the latch disables itself, and
		// the animated position then stands.
		latch.AnimationLatchStart ();
		for (int i = 0; i < 4; i++) {
			// The animation moves the body each frame; the latch puts it back.
			body.transform.localPosition = animated;
			EngineHost.Frame ();
			Assert.Equal (pose, body.transform.localPosition);
		}
		Assert.False (latch.enabled);
		body.transform.localPosition = animated;
		EngineHost.Frame ();
		Assert.Equal (animated, body.transform.localPosition);
	}

	[Fact]
	public void ScreenShotButtonWritesNumberedFiles ()
	{
		const string text = "スクリーンショットを撮る";
		// Screenshots go to the current directory, so it is pointed at a temporary folder that
		// finally restores and deletes.
		string folder = Directory.CreateTempSubdirectory ().FullName;
		string current = Directory.GetCurrentDirectory ();
		Directory.SetCurrentDirectory (folder);
		try {
			new GameObject ("Shot").AddComponent<ScreenShot> ().superSize = 1;
			GUI.Click (text);
			EngineHost.Frames (2);
			// The first shot is numbered 000.
			Assert.True (File.Exists ("screenshot_000.png"));

			// The button stays away for the ten OnGUI calls after a click: a press in the tenth is lost.
			EngineHost.Frames (8);
			GUI.Click (text);
			EngineHost.Frames (2);
			Assert.Single (Directory.GetFiles (folder));
			GUI.Click (text);
			EngineHost.Frames (2);
			// The lost press wrote nothing, so the next shot is 001: the number rises by one per
			// file written.
			Assert.True (File.Exists ("screenshot_001.png"));
		} finally {
			Directory.SetCurrentDirectory (current);
			Directory.Delete (folder, true);
		}
	}

	[Fact]
	public void AdsInitialiseOnlyWhereSupportedAndButtonShowsWhenReady ()
	{
		new GameObject ("Ads").AddComponent<UnityAdsInitializer> ();
		new GameObject ("Ad Button").AddComponent<UnityAdsButton> ();
		EngineHost.Frame ();
		// On the host platform the initializer leaves ads uninitialised.
		Assert.False (Advertisement.isInitialized);

		// While ready the button reads "Show Ad", so a "Waiting..." press finds nothing.
		Advertisement.SetReadyForTest (true, ShowResult.Finished);
		GUI.Click ("Waiting...");
		EngineHost.Frame ();
		Assert.True (Advertisement.IsReady ());
		// Pressing Show Ad uses up readiness, and IsReady is false one frame later.
		GUI.Click ("Show Ad");
		EngineHost.Frame ();
		Assert.False (Advertisement.IsReady ());
	}
}
