/*
 * Drives the title and home menu scenes with simulated key presses, touches and clicks, and checks
 * the state that the UI components and shared singletons are left in. Each test loads a scene with
 * Load, sends input, and advances the engine with EngineHost frame calls. It then reads objects
 * that GameObject.Find locates by hierarchy path. GlobalScript.Instance holds the match, personal
 * and sound settings: the tests set them before clicking and read them back afterwards. The
 * message box belongs to GlobalObjects, so every scene shares it, and the tests close it with its
 * OK or Cancel button before going on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : EngineTest
{
	/// <summary>
	/// Hierarchy path of the shared message box's confirm button, clicked to close each message in
	/// the shop and exit tests.
	/// </summary>
	const string OK = "Global Objects/Message Box/OK Button";

	/// <summary>
	/// Looks the component up on every call instead of caching it, so after Load reloads the scene
	/// the fresh instance is returned.
	/// </summary>
	static HomeMenu Home ()
	{
		return GameObject.Find ("HomeMenu").GetComponent<HomeMenu> ();
	}

	[Fact]
	public void TitleBackKeyAsksExitCancelStaysOkQuitsOnAndroid ()
	{
		// Set before Load so the title scene sees the Android platform from its first frame.
		Application.platform = RuntimePlatform.Android;
		Load ("Title");
		Assert.True (GameObject.Find ("Title").GetComponent<AudioSource> ().isPlaying);
		GlobalObjects global = SceneFlow.GetGlobalObjects ();

		// One frame after Escape is enough for the exit confirmation to open. GameObject.Find
		// returns null while the title UI is inactive or absent.
		Input.PressKey (KeyCode.Escape);
		EngineHost.Frame ();
		Assert.Equal (GlobalObjects.MessageType.ConfirmOKCancelMessage, global.CurrentMesage);
		Assert.Equal (ConstantValues.MessageBox.Exit, global.messageLabel.text);
		Assert.True (global.cancelButton.activeSelf);
		Assert.Null (GameObject.Find ("Title/UI"));

		Click ("Global Objects/Message Box/Cancel Button");
		// Twenty frames let the box close and the title UI come back, and Cancel must leave quit
		// unrequested.
		EngineHost.Frames (20);
		Assert.Equal (GlobalObjects.MessageType.None, global.CurrentMesage);
		Assert.NotNull (GameObject.Find ("Title/UI"));
		Assert.False (EngineHost.quitRequested);

		Input.PressKey (KeyCode.Escape);
		EngineHost.Frame ();
		Click (OK);
		// Quit waits until the tenth Update after OK.
		EngineHost.Frames (8);
		Assert.False (EngineHost.quitRequested);
		// The quit flag must first turn true on this single frame: moving the delay either way
		// breaks one of the two asserts around it.
		EngineHost.Frame ();
		Assert.True (EngineHost.quitRequested);
	}

	[Fact]
	public void TitleMusicOffAndTapStartCheckRefuses ()
	{
		// Music is switched off before loading, so the scene starts muted; both the title's own
		// source and the shared menu audio are checked.
		GlobalScript.Instance.IsMusic = false;
		Load ("Title");
		AudioSource music = GameObject.Find ("Title").GetComponent<AudioSource> ();
		Assert.True (music.mute);
		Assert.False (music.isPlaying);
		GlobalObjects global = SceneFlow.GetGlobalObjects ();
		Assert.True (global.menuAudio.mute);
		// Waits for the opening fade to finish so the touch below is not taken during it.
		RunUntil (global.IsFadeFinish);

		// One began touch at (640, 360). After three seconds the scene, the hidden fade sprite and
		// the fully opaque touch label are all unchanged.
		Input.SetTouches (new Touch { phase = TouchPhase.Began, position = new Vector2 (640, 360) });
		EngineHost.RunFor (3);
		Assert.Equal ("Title", SceneManager.GetActiveScene ().name);
		Assert.True (global.IsFadeFinish ());
		Assert.False (global.effectUI.fadeSprite.gameObject.activeSelf);
		Assert.Equal (1f, GameObject.Find ("Title/UI/Touch Label").GetComponent<UILabel> ().color.a);
	}

	/// <summary>
	/// Reads the volume a button's UIButtonSound plays at; 0 shows the sound setting reached that
	/// button.
	/// </summary>
	static float Volume (string path)
	{
		return GameObject.Find (path).GetComponent<UIButtonSound> ().volume;
	}

	[Fact]
	public void HomeTabHighlightsAloneIsSavedAndRestoredWithSoundAndMusicSettings ()
	{
		Load ("HomeMenu");
		AudioSource music = SceneFlow.GetGlobalObjects ().menuAudio;
		Assert.True (music.isPlaying && !music.mute);
		// Both settings are switched off after loading, so the asserts show they reach screens
		// opened later and also survive a reload.
		GlobalScript.Instance.IsSound = false;
		GlobalScript.Instance.IsMusic = false;
		Click ("HomeMenu/Bottom Menu/VS Button");

		HomeMenu home = Home ();
		BottomMenu bottom = home.bottomMenu;
		// Highlight objects in tab order; the expected pattern is true only at index 1, the VS
		// tab.
		GameObject[] lights = { bottom.p1ActiveButton, bottom.vsActiveButton, bottom.missionActiveButton,
			bottom.charactorActiveButton, bottom.shopActiveButton, bottom.otherActiveButton };
		Assert.Equal (new[] { false, true, false, false, false, false }, lights.Select (l => l.activeSelf));
		Assert.True (home.vsSelectObject.activeSelf);
		Assert.False (home.p1SelectObject.activeSelf);
		Assert.Equal (0f, Volume ("HomeMenu/VSSelect/vsAI Button"));
		// Watch then Decide leads on to stage select, whose Decide button must also be silent.
		Click ("HomeMenu/VSSelect/Watch Button");
		Click ("HomeMenu/P1Select/Decide Button");
		Assert.Equal (0f, Volume ("HomeMenu/StageSelect/Decide Button"));

		// A fresh GlobalScript reads the saved tab, and the reloaded home scene opens on it.
		GlobalScript.Instance = null;
		// Index 1 is the VS tab, the same position it has in the lights array above.
		Assert.Equal (1, GlobalScript.Instance.SelectionHomeIndex);
		Load ("HomeMenu");
		home = Home ();
		Assert.True (home.bottomMenu.vsActiveButton.activeSelf);
		Assert.False (home.bottomMenu.p1ActiveButton.activeSelf);
		Assert.True (home.vsSelectObject.activeSelf);
		Assert.Equal (0f, Volume ("HomeMenu/VSSelect/vsAI Button"));
		// The reference taken on the first load still plays but is now muted, so the shared menu
		// audio outlives the reload and follows the music setting.
		Assert.True (music.isPlaying && music.mute);
	}

	[Fact]
	public void VSSelectWatchAndVsAIOpenCharacterScreenForTwo ()
	{
		Load ("HomeMenu");
		HomeMenu home = Home ();
		MatchInfo match = GlobalScript.Instance.matchInfo;
		Click ("HomeMenu/Bottom Menu/VS Button");

		// Watch sets two players, both AI, and opens the character screen in place of the VS
		// choice.
		Click ("HomeMenu/VSSelect/Watch Button");
		Assert.Equal (2, match.playerNumber);
		Assert.True (match.playerAI [0] && match.playerAI [1]);
		Assert.True (home.p1SelectObject.activeSelf);
		Assert.False (home.vsSelectObject.activeSelf);

		// Back from the character screen returns to the VS choice, so vsAI is tried from the same
		// screen.
		Click ("HomeMenu/P1Select/Back Button");
		Assert.True (home.vsSelectObject.activeSelf);
		Assert.False (home.p1SelectObject.activeSelf);

		// vsAI also sets two players, but only player 1 is AI.
		Click ("HomeMenu/VSSelect/vsAI Button");
		Assert.Equal (2, match.playerNumber);
		Assert.False (match.playerAI [0]);
		Assert.True (match.playerAI [1]);
		Assert.True (home.p1SelectObject.activeSelf);
	}

	[Fact]
	public void StageSelectStepsWrapsAndDecideLoadsMatch ()
	{
		Load ("HomeMenu");
		Click ("HomeMenu/Bottom Menu/VS Button");
		Click ("HomeMenu/VSSelect/Watch Button");
		Click ("HomeMenu/P1Select/Decide Button");
		StageSelectMenu stage = GameObject.Find ("HomeMenu/StageSelect").GetComponent<StageSelectMenu> ();
		SpringPanel spring = stage.mainPanel.GetComponent<SpringPanel> ();
		MatchInfo match = GlobalScript.Instance.matchInfo;
		// Clicks an arrow, waits until the main panel's SpringPanel stops, then runs one more
		// frame so the arrow visibility is current before asserting.
		System.Action<string> step = name => {
			Click ("HomeMenu/StageSelect/" + name);
			RunUntil (() => !spring.enabled);
			EngineHost.Frame ();
		};
		// At stage 0 only the left arrow shows.
		EngineHost.Frame ();
		Assert.True (stage.leftButtonObject.activeSelf);
		Assert.False (stage.rightButtonObject.activeSelf);

		// Left steps to the next stage.
		step ("Left Button");
		Assert.Equal (1, match.stageIndex);
		Assert.True (stage.leftButtonObject.activeSelf && stage.rightButtonObject.activeSelf);
		step ("Left Button");
		step ("Left Button");
		// Three Left steps reach the last stage, index 3, where the left arrow hides.
		Assert.Equal (3, match.stageIndex);
		Assert.False (stage.leftButtonObject.activeSelf);
		Assert.True (stage.rightButtonObject.activeSelf);

		// The arrow that would wrap is hidden at either end: send its click as ButtonSuport would.
		stage.SendMessage ("OnButtonClicked", "Left Button");
		RunUntil (() => !spring.enabled);
		// Left from 3 wraps to 0 and Right from 0 wraps back to 3, so stages run 0 to 3.
		Assert.Equal (0, match.stageIndex);
		stage.SendMessage ("OnButtonClicked", "Right Button");
		RunUntil (() => !spring.enabled);
		Assert.Equal (3, match.stageIndex);
		step ("Right Button");
		Assert.Equal (2, match.stageIndex);

		GlobalObjects global = SceneFlow.GetGlobalObjects ();
		Click ("HomeMenu/StageSelect/Decide Button");
		// Decide sets gotoFlag and starts a fade with the loading label on, but the scene stays
		// HomeMenu until the fade ends. GameMatch is allowed up to 200 frames to become active,
		// and the chosen stage is kept.
		Assert.True (Home ().gotoFlag);
		Assert.True (global.effectUI.nowloadingLabel.enabled);
		Assert.False (global.IsFadeFinish ());
		Assert.Equal ("HomeMenu", SceneManager.GetActiveScene ().name);
		RunUntil (() => SceneManager.GetActiveScene ().name == "GameMatch", 200);
		Assert.True (global.IsFadeFinish ());
		Assert.Equal (2, match.stageIndex);
	}

	[Fact]
	public void ShopListsSoldChecksBuysAndBack ()
	{
		Load ("HomeMenu");
		PersonalInfo me = GlobalScript.Instance.personalInfo;
		// Character 0 is chosen so the ball list leaves out goods that only character 1 may use.
		GlobalScript.Instance.matchInfo.playersCharactorIndex [0] = 0;
		// Goods 6 and 9 are owned. 1500 coins are too few for goods 7; 2500 coins buy it and leave
		// 500, so its price is 2000.
		me.gearsList.Add (new GearsInfo (new GoodsInfo { id = 6 }));
		me.gearsList.Add (new GearsInfo (new GoodsInfo { id = 9 }));
		me.coin = 1500;
		Click ("HomeMenu/Bottom Menu/Shop Button");
		EngineHost.Frame ();
		Click ("HomeMenu/Shop/Ball Button");
		GlobalObjects global = SceneFlow.GetGlobalObjects ();
		GameObject buy = Home ().shopObject.GetComponent<ShopMenu> ().buyUIRoot.gameObject;

		// Goods 6 and 7 (list index 5, 6); goods 8 is for character 1 only.
		Transform grid = GameObject.Find ("Goods Grid").transform;
		// Each grid child wraps one button. The button name carries the list index, which is the
		// goods id minus one.
		Assert.Equal (new[] { "Goods Button 5", "Goods Button 6" }, grid.Cast<Transform> ().Select (t => t.GetChild (0).name));
		GameObject owned = grid.GetChild (0).GetChild (0).gameObject;
		Assert.Equal ("SOLD", owned.transform.Find ("Price Label").GetComponent<UILabel> ().text);
		Assert.False (owned.GetComponent<Collider> ().enabled);
		Assert.True (grid.GetChild (1).GetChild (0).GetComponent<Collider> ().enabled);

		// Short of coins: the box shows CoinNotEnough and the buy UI stays closed.
		Click ("Goods Button 6");
		Assert.Equal (ConstantValues.MessageBox.CoinNotEnough, global.messageLabel.text);
		Assert.False (buy.activeSelf);
		Click (OK);

		me.coin = 2500;
		Click ("Goods Button 6");
		Assert.True (buy.activeSelf);
		Click ("HomeMenu/Shop/Buy UI Root/Yes Button");
		Assert.Equal (500, me.coin);
		// The new balance is written to PlayerPrefs under "Coin" at once.
		Assert.Equal (500, PlayerPrefs.GetInt ("Coin"));
		Assert.False (buy.activeSelf);
		Assert.Equal ("SOLD", grid.GetChild (1).GetChild (0).Find ("Price Label").GetComponent<UILabel> ().text);

		// An owned coin item stays listed (list index 8); store goods (list index 9).
		Click ("HomeMenu/Shop/Item Button");
		// List index 8 is goods id 9, added as owned above, so clicking it only shows the
		// already-owned message, matched by its prefix.
		Click ("Goods Button 8");
		Assert.StartsWith ("このアイテムは十分に所持しています", global.messageLabel.text);
		Click (OK);
		// With 10000 coins the store goods are refused. At 0 coins the store is tried, and before
		// SetForTest it fails with its own message.
		me.coin = 10000;
		Click ("Goods Button 9");
		Assert.StartsWith ("コインは十分に所持しています", global.messageLabel.text);
		Assert.False (buy.activeSelf);
		Click (OK);
		me.coin = 0;
		Click ("Goods Button 9");
		Assert.StartsWith ("ストアを利用することができませんでした", global.messageLabel.text);
		Click (OK);

		// After SetForTest the click opens the buy UI with no message; Yes then reports CantBuy
		// and leaves the coins at 0.
		UM_InAppPurchaseManager.instance.SetForTest (true, null);
		Click ("Goods Button 9");
		Assert.Equal (GlobalObjects.MessageType.None, global.CurrentMesage);
		Click ("HomeMenu/Shop/Buy UI Root/Yes Button");
		Assert.Equal (ConstantValues.MessageBox.CantBuy, global.messageLabel.text);
		Assert.Equal (0, me.coin);
		Click (OK);

		// The first Back leaves the buy UI closed and the shop still open.
		Click ("HomeMenu/Shop/Back Button");
		Assert.False (buy.activeSelf);
		Assert.True (Home ().shopObject.activeSelf);
		// With no screen to go back to, Back leaves the shop for the first tab.
		Click ("HomeMenu/Shop/Back Button");
		Assert.False (Home ().shopObject.activeSelf);
	}

	[Fact]
	public void NameUICapsAndSeparates ()
	{
		Load ("HomeMenu");
		// Both values are above the label caps, so they show as 9,999,999 tickets and 99,999,999
		// coins, with comma separators.
		GlobalScript.Instance.personalInfo.ticket = 12345678;
		GlobalScript.Instance.personalInfo.coin = 123456789;
		Click ("HomeMenu/Bottom Menu/Shop Button");
		EngineHost.Frame ();
		UILabel tickets = GameObject.Find ("Name UI Root/Ticket Label").GetComponent<UILabel> ();
		UILabel coins = GameObject.Find ("Name UI Root/Coin Label").GetComponent<UILabel> ();
		Assert.Equal ("9,999,999", tickets.text);
		Assert.Equal ("99,999,999", coins.text);
		// A value under the cap shows in full after one frame, so the labels refresh every frame.
		GlobalScript.Instance.personalInfo.coin = 1234567;
		EngineHost.Frame ();
		Assert.Equal ("1,234,567", coins.text);
	}
}
