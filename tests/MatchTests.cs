using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using AnimationOrTween;
using Xunit;

/// <summary>
/// A match from its start: the GameMatch scene as Scenes builds it, the stage introduction
/// skipped by a tap, and the test acting as the physics of each roll.
/// </summary>
public class MatchTests : EngineTest
{
	const int Strike = 1023;
	const string MenuButton = "GameMatchUI/Menu Button";
	const string OKButton = "Global Objects/Message Box/OK Button";

	/// <summary>
	/// The match as the stage select starts it; ai[i] true = player i by computer.
	/// </summary>
	static GameScript StartMatch (MissionInfo mission, params bool[] ai)
	{
		GlobalScript.Instance.sceneFlow.CheckGlobalScript ();
		MatchInfo matchInfo = GlobalScript.Instance.matchInfo;
		matchInfo.playerNumber = ai.Length;
		matchInfo.playerAI = ai;
		matchInfo.playersCharactorIndex = new int[2];
		matchInfo.missionInfo = mission;
		Load ("GameMatch");
		EngineHost.Frames (3);
		Input.PressButton ("Fire1");
		GameCameraScript camera = GameObject.Find ("Game Camera").GetComponent<GameCameraScript> ();
		RunUntil (() => !camera.IsStageIntroduction ());
		return GameObject.Find ("MatchMaker").GetComponent<GameScript> ();
	}

	static PlayerInfo Current (GameScript game)
	{
		return game.playersInfo [game.currentPlayerIndex] as PlayerInfo;
	}

	/// <summary>
	/// The next ball of whoever plays: a human's taps start the gauge and stop power and spin; the roll
	/// knocks those pins (bit i = pin i + 1); returns once the throw is scored.
	/// </summary>
	static PlayerInfo Throw (GameScript game, int knock)
	{
		PlayerInfo player = null;
		RunUntil (() => {
			player = Current (game);
			if (player.state == PlayerInfo.State.Input2Throw || player.state == PlayerInfo.State.InputThrow && player.inputThrow.state == InputThrowScript.State.Position) {
				Input.PressButton ("Fire1");
			}
			return player.state == PlayerInfo.State.Throw;
		});
		Scenes.Roll (player.ballObject.GetComponent<BallScript> (), knock);
		RunUntil (() => player.state != PlayerInfo.State.Throw);
		return player;
	}

	static void RunToScene (string name)
	{
		RunUntil (() => SceneManager.GetActiveScene ().name == name);
	}

	[Fact]
	public void ComputerMatchPlaysTenFramesAndHandsTheScoresToTheResult ()
	{
		GameScript game = StartMatch (null, true, true);
		// 1P's first ball curls left: its spin line sits where the spin gauge gives that spin, and the
		// sideways push stops growing past 1 as it does to the right.
		Transform panel = GameObject.Find ("Gauge UI Root (3D)/Camera/Anchor/Panel").transform;
		panel.Find ("Spin To").localRotation = Quaternion.Euler (0f, 0f, 90f);
		PlayerInfo first = Current (game);
		RunUntil (() => first.state == PlayerInfo.State.Throw);
		float spin = first.inputThrow.accuracyValue;
		Assert.True (spin < 0f);
		Assert.Equal (Quaternion.Lerp (panel.Find ("Spin From").localRotation, panel.Find ("Spin To").localRotation, 0.5f - spin * 2f), panel.Find ("SpinLine").localRotation);
		BallScript firstBall = first.ballObject.GetComponent<BallScript> ();
		Collider spinArea = GameObject.Find ("Lane").transform.Find ("Spin_collision").GetComponent<Collider> ();
		for (int i = 0; i < 240; i++) {
			firstBall.SendMessage ("OnTriggerStay", spinArea);
			EngineHost.Frame ();
		}
		Assert.True (firstBall.GetComponent<Rigidbody> ().velocity.x > -1.1f);
		// 1P strikes every ball; 2P leaves the 10 pin and misses it.
		for (int frame = 0; frame < 10; frame++) {
			for (int ball = 0; ball < (frame == 9 ? 3 : 1); ball++) {
				Throw (game, Strike);
			}
			Throw (game, Strike & ~(1 << 9));
			Throw (game, 0);
		}
		RunToScene ("GameResult");
		Score[] scores = GlobalScript.Instance.matchInfo.resultScores;
		Assert.Equal (300, scores [0].totalPoint);
		Assert.Equal (90, scores [1].totalPoint);
	}

	[Fact]
	public void HumanThrowGoesThroughTheGaugeAndScoresWithSplitMessages ()
	{
		GameScript game = StartMatch (null, false);
		PlayerInfo player = Current (game);
		GameMatchUI ui = GameObject.Find ("GameMatchUI").GetComponent<GameMatchUI> ();
		RunUntil (() => player.state == PlayerInfo.State.InputThrow && player.inputThrow.state == InputThrowScript.State.Position);

		float x = player.playerObject.transform.localPosition.x;
		Input.SetAxis ("Horizontal", 1f);
		EngineHost.Frames (5);
		Input.SetAxis ("Horizontal", 0f);
		Assert.True (player.playerObject.transform.localPosition.x < x);

		// Taps: the gauge starts, power stops, spin stops and the bowler throws.
		Input.PressButton ("Fire1");
		EngineHost.Frames (10);
		Assert.Equal (PlayerInfo.State.Input2Throw, player.state);
		Input.PressButton ("Fire1");
		EngineHost.Frames (10);
		Assert.Equal (InputThrowScript.State.Accuracy, player.inputThrow.state);
		Input.PressButton ("Fire1");
		RunUntil (() => player.state == PlayerInfo.State.Throw);
		Assert.True (player.inputThrow.powerValue > 0f);

		// 4-10 left: a split with no name.
		Scenes.Roll (player.ballObject.GetComponent<BallScript> (), Strike & ~(1 << 3 | 1 << 9));
		RunUntil (() => player.state != PlayerInfo.State.Throw);
		Assert.Equal ("SPLIT", ui.messageLabel.text);
		Throw (game, 0);
		Assert.Equal (8, player.score.totalPoint);
		// 2-7 left, then made: its counter moves once.
		int[] count = GlobalScript.Instance.starReward.counter.count;
		Throw (game, Strike & ~(1 << 1 | 1 << 6));
		Assert.Equal ("BabySplit", ui.messageLabel.text);
		Throw (game, Strike);
		Assert.Equal (1, count [18]);
		for (int i = 0; i < 14; i++) {
			Throw (game, 0);
		}
		// Tenth frame: grandma's teeth (7-8-10) made, then a strike on the bonus ball: counted once.
		Throw (game, Strike & ~(1 << 6 | 1 << 7 | 1 << 9));
		Throw (game, Strike);
		Throw (game, Strike);
		Assert.Equal (1, count [26]);
	}

	[Fact]
	public void ReplayPlaysAGoaledThrowUntilATapOnlyWhenSwitchedOn ()
	{
		GameScript game = StartMatch (null, true);
		Transform camera = GameObject.Find ("Game Camera").transform;
		PlayerInfo player = Throw (game, Strike);
		Assert.Equal (PlayerInfo.State.Replay, player.state);
		Vector3 end = camera.localPosition;
		// The camera goes back to its recording of the roll, then a tap resumes play where it was.
		EngineHost.Frame ();
		Assert.NotEqual (end, camera.localPosition);
		Input.PressButton ("Fire1");
		EngineHost.Frames (2);
		Assert.NotEqual (PlayerInfo.State.Replay, player.state);
		Assert.Equal (end, camera.localPosition);

		GlobalScript.Instance.IsReplay = false;
		Throw (game, Strike);
		Assert.Equal (PlayerInfo.State.ThrowEnd, player.state);
	}

	[Fact]
	public void MissionEndsClearedOnAStrikeAndFailedOnAMiss ()
	{
		MissionInfo mission = new MissionInfo { id = 3, clearCheckID = 1, frameNumber = 1, fallPins = 0 };
		Throw (StartMatch (mission, false), Strike);
		RunToScene ("GameResult");
		Assert.True (mission.cleared);
		Assert.False (GlobalScript.Instance.personalInfo.AddClearMission (3));
		// Saved: counters 7-12 once, the clear, and the ticket of the first clear's reward.
		GlobalScript saved = new GlobalScript ();
		for (int i = 7; i <= 12; i++) {
			Assert.Equal (1, saved.starReward.counter.count [i]);
		}
		Assert.False (saved.personalInfo.AddClearMission (3));
		Assert.Equal (1, saved.personalInfo.ticket);

		mission = new MissionInfo { id = 4, clearCheckID = 1, frameNumber = 1, fallPins = 0 };
		Throw (StartMatch (mission, false), Strike & ~1);
		RunToScene ("GameResult");
		Assert.False (mission.cleared);
		Assert.True (GlobalScript.Instance.personalInfo.AddClearMission (4));

		// Dutchman in four frames, X 6/ X 8/: not cleared before the last frame's spare, then cleared.
		mission = new MissionInfo { id = 5, clearCheckID = 7, frameNumber = 4, fallPins = 0, oneShotOnly = false };
		GameScript game = StartMatch (mission, false);
		foreach (int knock in new[] { Strike, 63, Strike, Strike, 255 }) {
			Throw (game, knock);
		}
		Assert.False (mission.cleared);
		Throw (game, Strike);
		RunToScene ("GameResult");
		Assert.True (mission.cleared);
	}

	[Fact]
	public void RewardCountersMoveForTheHumanOnlyAndGrantOnce ()
	{
		int[] count = GlobalScript.Instance.starReward.counter.count;
		count [(int)StarRewardScript.Info.DoubleStrike] = 9;
		GameScript game = StartMatch (null, false, true);
		// Both strike three frames: only the human's turkey and doubles count.
		for (int i = 0; i < 6; i++) {
			Throw (game, Strike);
		}
		Assert.Equal (10, count [(int)StarRewardScript.Info.DoubleStrike]);
		Assert.Equal (2, count [(int)StarRewardScript.Info.ExtraStrike]);
		// The turkey reward's 3 tickets, once, though Check runs after every throw.
		Assert.Equal (3, GlobalScript.Instance.personalInfo.ticket);
	}

	[Fact]
	public void MenuStopsTimeSavesSettingsAndQuitsByYesOrAFinishedAd ()
	{
		StartMatch (null, true);
		MenuWindow menu = GameObject.Find ("GameMatchUI").GetComponent<GameMatchUI> ().menuWindow;
		Click (MenuButton);
		Assert.True (menu.gameObject.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		Click ("Menu Window/Select/Back Button");
		Assert.False (menu.gameObject.activeSelf);
		Assert.Equal (1f, Time.timeScale);

		// In the first frame the exit offers no ad tickets.
		Click (MenuButton);
		Click ("Menu Window/Select/Exit Button");
		Assert.Equal (ConstantValues.MessageBox.ExitMatch, menu.confirmMessageLabel.text);
		Assert.False (menu.adButtonObject.activeSelf);
		Click ("Menu Window/Confirm/No Button");
		Assert.True (menu.selectObject.activeSelf && !menu.confirmObject.activeSelf);
		Click ("Menu Window/Select/Setting Button");
		Click ("Menu Window/Setting/Sound Checkbox");
		Click ("Menu Window/Setting/Music Checkbox");
		Click ("Menu Window/Setting/Replay Checkbox");
		GlobalScript saved = new GlobalScript ();
		Assert.False (saved.IsSound || saved.IsMusic || saved.IsReplay);
		Assert.Equal (0f, GameObject.Find ("Menu Window/Setting/Replay Checkbox").GetComponent<UIButtonSound> ().volume);
		Assert.True (GameObject.Find ("GameMatch").GetComponent<AudioSource> ().mute);
		Click ("Menu Window/Setting/Setting Back Button");
		Click ("Menu Window/Select/Exit Button");
		Click ("Menu Window/Confirm/Yes Button");
		RunToScene ("HomeMenu");
		Assert.Equal (1f, Time.timeScale);

		// From frame 2 on the exit offers an ad for a ticket.
		GameScript game = StartMatch (null, true);
		menu = GameObject.Find ("GameMatchUI").GetComponent<GameMatchUI> ().menuWindow;
		Throw (game, Strike);
		RunUntil (() => Current (game).score.currentFrame == 1);
		Click (MenuButton);
		Click ("Menu Window/Select/Exit Button");
		Assert.Equal (string.Format (ConstantValues.MessageBox.ExitAdReward, 1), menu.adMessageLabel.text);
		Click ("Menu Window/Confirm/Ad Button");
		Assert.Equal (ConstantValues.MessageBox.AdNotReady, SceneFlow.GetGlobalObjects ().messageLabel.text);
		Click (OKButton);
		Assert.True (menu.confirmObject.activeSelf);
		Advertisement.SetReadyForTest (true, ShowResult.Finished);
		Click ("Menu Window/Confirm/Ad Button");
		Assert.Equal (1, GlobalScript.Instance.personalInfo.ticket);
		Click (OKButton);
		RunToScene ("HomeMenu");
	}

	[Fact]
	public void ScoreBoardShowsWhileAimingScrollsTogetherAndReopens ()
	{
		GameScript game = StartMatch (null, false);
		GameObject panel = GameObject.Find ("ScoreBoard1P/Position/Score Panel");
		TweenColor tween = panel.GetComponent<TweenColor> ();
		Transform list1 = panel.transform.Find ("ScrollList");
		Transform list2 = GameObject.Find ("ScoreBoard2P/Position/Score Panel").transform.Find ("ScrollList");
		for (int i = 0; i < 3; i++) {
			Throw (game, Strike);
		}
		PlayerInfo player = Current (game);
		RunUntil (() => player.state == PlayerInfo.State.InputThrow && player.inputThrow.state == InputThrowScript.State.Position);
		Assert.True (panel.activeSelf);

		// Turned over in frame 4, the list scrolls two frames short of it (one 90 cell); 2P's follows.
		Click ("ScoreBoard1P/Position/Score Panel/Window/Sprite (Red_Arraw)");
		Assert.Equal (Direction.Reverse, tween.direction);
		Assert.Equal (-90f, list1.localPosition.x);
		Assert.Equal (list1.localPosition, list2.localPosition);

		Input.PressButton ("Fire1");
		EngineHost.Frame ();
		Assert.False (panel.activeSelf);
		// Aiming the second ball opens the turned board again.
		Throw (game, 0);
		RunUntil (() => player.state == PlayerInfo.State.InputThrow && player.inputThrow.state == InputThrowScript.State.Position);
		Assert.True (panel.activeSelf);
		Assert.Equal (Direction.Forward, tween.direction);
	}
}
