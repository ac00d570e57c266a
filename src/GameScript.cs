/*
 * Runs one bowling match as a state machine that Update advances every frame. A scene-level
 * GameState holds play back through a one-frame Wait and a camera-driven stage introduction. After
 * that, each player's PlayerInfo.State steps through setup, manual or automatic aiming, the throw
 * animation, ball release, scoring, an optional replay, a reaction and the hand-off to the next
 * player. Start builds one PlayerInfo per player from the shared MatchInfo and attaches the player
 * object, the ball and the input component. MissionCheck decides when a mission run ends.
 * FinishGame stores the scores, moves the players and stage into a tree that survives scene
 * loading, starts a fade and sets gotoMenu, which Update acts on once the fade is done.
 */
using UnityEngine;
using System.Collections;

public class GameScript : MonoBehaviour
{
	public enum GameState
	{
		Wait,
		StageIntroduction,
		Play,
		GameOver,
	}
	/// <summary>
	/// Copied from MatchInfo in CreateGame. Update wraps currentPlayerIndex back to 0 once it
	/// reaches this count.
	/// </summary>
	private int playerNumber;
	/// <summary>
	/// Scene-level phase. Each player's PlayerInfo.State only advances while this is Play.
	/// </summary>
	private GameState gameState = GameState.Wait;
	/// <summary>
	/// Index into playersInfo of the player whose turn it is. Update returns early while it is not
	/// below playersInfo.Count.
	/// </summary>
	public int currentPlayerIndex;
	/// <summary>
	/// Holds PlayerInfo entries in player order. The list is untyped, so every read casts with as.
	/// </summary>
	public ArrayList playersInfo;
	public GameObject playerPrefab;
	public GameObject ballPrefab;
	public GameObject pinsObject;

	/// <summary>
	/// Seconds spent in the Replay state, compared with ReplayAutoSkipTime. It is set to 0 each
	/// time a throw is scored.
	/// </summary>
	private float replayTime;
	/// <summary>
	/// Counts up in ThrowEnd toward ThrowedWaitTime. Presetting it to ThrowedWaitTime skips the
	/// wait, and presetting it to 0 waits the full time.
	/// </summary>
	private float throwedTime;
	/// <summary>
	/// Seconds spent in ThrowReaction, compared with ReactionAutoSkipTime.
	/// </summary>
	private float reactionTime;
	/// <summary>
	/// Set through ref by Score.AddPoint. ThrowEnd reads it to choose between a full ResetPins with
	/// the current pink pins and ResetPins(false, 0, 0).
	/// </summary>
	private bool resetPinsRequest;
	/// <summary>
	/// Created with new in Start rather than added as a component. It records while the ball is in
	/// the replay area and plays that back after the ball reaches the goal.
	/// </summary>
	private ReplayScript replayScript;

	private GameObject gameMatchUIObject;

	public GameObject guideObject;
	private GameObject gameCameraObject;
	private GameObject camerasObject;
	private ScoreBoardControler scoreBoardControler;

	// Use this for initialization
	void Start ()
	{
		gameState = GameState.Wait;
		// These cached lookups are retried by name in Update for as long as they are still null.
		gameMatchUIObject = GameObject.Find ("GameMatchUI");
		gameCameraObject = GameObject.Find ("Game Camera");
		camerasObject = GameObject.Find ("Cameras");
		GameObject scoreBoardControlerObject = GameObject.Find ("GameMatchUI");
		if (scoreBoardControlerObject != null) {
			scoreBoardControler = scoreBoardControlerObject.GetComponent<ScoreBoardControler> ();
		}

		// Must exist before CreateGame, which clears and fills it.
		playersInfo = new ArrayList ();
		replayScript = new ReplayScript ();

		CreateGame (GlobalScript.Instance.matchInfo);
	}

	// Update is called once per frame
	void Update ()
	{
		// While a global message is shown, the whole update is skipped, so none of the timers
		// below advance.
		GlobalObjects globalObjects = SceneFlow.GetGlobalObjects ();
		if (globalObjects != null && globalObjects.CurrentMesage != GlobalObjects.MessageType.None) {
			return;
		}

		// Guards against an empty player list or an index past its end.
		if (playersInfo.Count <= currentPlayerIndex) {
			return;
		}
		PlayerInfo currentPlayerInfo = playersInfo [currentPlayerIndex] as PlayerInfo;
		if (currentPlayerInfo == null) {
			return;
		}

		// Once gotoMenu is set, which FinishGame does, the match logic stops. This branch waits
		// for the fade to finish, switches scene, then resets gotoMenu to Nothing so the switch is
		// requested only once.
		if (SceneFlow.GetGlobalObjects () != null && GlobalScript.Instance.matchInfo.gotoMenu != MatchInfo.GotoMenu.Nothing) {
			if (SceneFlow.GetGlobalObjects ().IsFadeFinish ()) {
				if (GlobalScript.Instance.matchInfo.gotoMenu == MatchInfo.GotoMenu.HomeMenu) {
					GlobalScript.Instance.sceneFlow.GoTo (SceneFlow.State.HomeMenu);
				} else {
					GlobalScript.Instance.sceneFlow.GoTo (SceneFlow.State.GameResult);
				}
				GlobalScript.Instance.matchInfo.gotoMenu = MatchInfo.GotoMenu.Nothing;
				// Sets Unity's per-frame delta-time cap back to one third of a second.
				Time.maximumDeltaTime = 0.3333333f;
			}
			return;
		}

		if (gameMatchUIObject == null) {
			gameMatchUIObject = GameObject.Find ("GameMatchUI");
		}
		if (gameCameraObject == null) {
			gameCameraObject = GameObject.Find ("Game Camera");
		}
		if (camerasObject == null) {
			camerasObject = GameObject.Find ("Cameras");
		}

		GameCameraScript gameCamera = null;
		if (gameCameraObject) {
			gameCamera = gameCameraObject.GetComponent<GameCameraScript> ();
		}

		// True only for a press this frame that did not hit the match UI. Replay and reaction use
		// it as a skip.
		bool screenTouch = false;
		if (Input.GetButtonDown ("Fire1")) {
			screenTouch = true;
			if (ButtonSuport.IsTouchHit (gameMatchUIObject)) {
				screenTouch = false;
			}
		}

		MissionInfo missionInfo = GlobalScript.Instance.matchInfo.missionInfo;

		GameMatchUI gameMatchUI = null;
		if (gameMatchUIObject) {
			gameMatchUI = gameMatchUIObject.GetComponent<GameMatchUI> ();
		}

		// Looked up by name every frame. Its collider is disabled during the stage introduction
		// and re-enabled when play begins.
		GameObject menuButton = GameObject.Find ("Menu Button");

		switch (gameState) {
		// Wait lasts a single frame: it hides the UI and moves straight to the stage introduction.
		case GameState.Wait:
			// ゲーム開始
			gameState = GameState.StageIntroduction;
			if (gameMatchUI != null) {
				gameMatchUI.Hide ();
			}
			if (menuButton && menuButton.GetComponent<Collider> ()) {
				menuButton.GetComponent<Collider> ().enabled = false;
			}
			return;
		case GameState.StageIntroduction:
			// ステージ導入
			if (gameCamera != null && !gameCamera.IsStageIntroduction ()) {
				gameState = GameState.Play;
				if (menuButton && menuButton.GetComponent<Collider> ()) {
					menuButton.GetComponent<Collider> ().enabled = true;
				}
				if (gameMatchUI != null) {
					gameMatchUI.Show ();
				}
				if (missionInfo != null) {
					HelloMessage (missionInfo.description);
				}
			}
			return;
		case GameState.Play:
			// ゲーム実行
			break;
		case GameState.GameOver:
			// ゲーム終了
			return;
		}

		// Fetched every frame from the current player's objects. pinsObject is one pin set shared
		// by all players.
		BallScript ballScript = currentPlayerInfo.ballObject.GetComponent<BallScript> ();
		PlayerScript playerScript = currentPlayerInfo.playerObject.GetComponent<PlayerScript> ();
		PinsScript pinsScript = pinsObject.GetComponent<PinsScript> ();

		if (guideObject != null) {
			Vector3 guidePosition = guideObject.transform.localPosition;
			// The guide's x follows the player's x minus ballPosX, so it lines up with where the
			// ball sits.
			guidePosition.x = playerScript.transform.localPosition.x - playerScript.ballPosX;
			guideObject.transform.localPosition = guidePosition;
		}

		switch (currentPlayerInfo.state) {
		case PlayerInfo.State.Wait:
			// セットアップ
			currentPlayerInfo.ballObject.SetActive (true);
			currentPlayerInfo.playerObject.SetActive (true);
			if (guideObject != null) {
				guideObject.transform.rotation = Quaternion.identity;
			}
			ballScript.Reset ();
			playerScript.Reset ();
			if (missionInfo == null) {
				// Outside a mission the rack is rebuilt with the player's current pink pins. A
				// mission instead passes its own fallPins value.
				pinsScript.ResetPins (true, 0, currentPlayerInfo.score.currentPinkPins);
			} else {
				pinsScript.ResetPins (true, missionInfo.fallPins, 0);
			}
			currentPlayerInfo.inputThrow.Reset ();
			// AI players skip aiming and get no guide. Human players get the guide, the input
			// state and a reversed scoreboard.
			if (currentPlayerInfo.autoControl) {
				guideObject.SetActive (false);
				currentPlayerInfo.state = PlayerInfo.State.AutoThrow;
			} else {
				guideObject.SetActive (true);
				currentPlayerInfo.state = PlayerInfo.State.InputThrow;
				if (scoreBoardControler != null) {
					scoreBoardControler.ReverseScoreBoard ();
				}
			}
			break;
		case PlayerInfo.State.AutoThrow:
			// 自動投球
			currentPlayerInfo.AutoThrowSetting (pinsScript, (pinsScript.GetFallCount () == 0));
			playerScript.ThrowStart ();
			// The guide's yaw is throwDirection × 6 degrees, so a throwDirection of 2.5 gives 15
			// degrees. The same factor is used in Input2Throw and for the ball's direction, which
			// keeps the guide matched to the throw.
			guideObject.transform.rotation = Quaternion.Euler (0.0f, currentPlayerInfo.inputThrow.throwDirection * 2.0f * 3.0f, 0.0f);
			currentPlayerInfo.state = PlayerInfo.State.PlayerThrowAnimation;
			if (scoreBoardControler != null) {
				scoreBoardControler.ShowScoreBoard ();
			}
			break;
		case PlayerInfo.State.InputThrow:
			// Until the gauge starts, the player steps by the negated movePosition, and any
			// |movePosition| up to 0.001 counts as standing still. Once the gauge starts, the
			// guide, the player's children and the scoreboard are hidden for the direction input.
			if (currentPlayerInfo.inputThrow.state == InputThrowScript.State.GaugeStart) {
				currentPlayerInfo.state = PlayerInfo.State.Input2Throw;
				guideObject.SetActive (false);
				SetChildActive (currentPlayerInfo.playerObject, false);
				playerScript.ChangeAnimation (PlayerScript.AnimationState.Standby, true, false);
				if (scoreBoardControler != null) {
					scoreBoardControler.HideScoreBoard ();
				}
			} else {
				playerScript.PositionMove (-(currentPlayerInfo.inputThrow.movePosition));
				if (Mathf.Abs (currentPlayerInfo.inputThrow.movePosition) <= 0.001f) {
					playerScript.ChangeAnimation (PlayerScript.AnimationState.Standby, true, true);
				} else {
					playerScript.ChangeAnimation (PlayerScript.AnimationState.Step, true, false);
				}
				if (scoreBoardControler != null) {
					scoreBoardControler.ShowScoreBoard ();
				}
			}
			break;
		case PlayerInfo.State.Input2Throw:
			// 投球方向入力
			if (guideObject != null) {
				guideObject.transform.rotation = Quaternion.Euler (0.0f, currentPlayerInfo.inputThrow.throwDirection * 2.0f * 3.0f, 0.0f);
			}
			if (currentPlayerInfo.inputThrow.state == InputThrowScript.State.Finish) {
				// The player's children are shown again before ThrowStart so the throw animation
				// is visible.
				SetChildActive (currentPlayerInfo.playerObject, true);
				playerScript.ThrowStart ();
				currentPlayerInfo.state = PlayerInfo.State.PlayerThrowAnimation;
			}
			break;
		case PlayerInfo.State.PlayerThrowAnimation:
			// プレイヤー投球アニメ再生
			if (playerScript.IsThrowed ()) {
				float power = currentPlayerInfo.inputThrow.powerValue;
				// Power is scaled by 1× to 2× by the character's power stat. For example, a stat
				// of half StatusMaxValue gives a factor of 1.5, so an input of 0.8 becomes 1.2.
				power *= Mathf.Lerp (1.0f, 2.0f, playerScript.charactorInfo.power / (float)ConstantValues.StatusMaxValue);
				float accuracy = currentPlayerInfo.inputThrow.accuracyValue;
				// Accuracy is divided by a value that runs from 5 at spin 0 down to 0.5 at maximum
				// spin. At half spin the divisor is 2.75, so an input of 0.55 becomes 0.2; at
				// maximum spin the input is doubled.
				accuracy *= 1.0f / Mathf.Lerp (5.0f, 0.5f, playerScript.charactorInfo.spin / (float)ConstantValues.StatusMaxValue);
				float direction = currentPlayerInfo.inputThrow.throwDirection * 2.0f * 3.0f;

				// The checks run in order. Wind needs raw power at or above its tolerance and a
				// small raw accuracy. KiraKira needs only the small raw accuracy. TwinTail uses
				// the scaled values: power 1.2 and accuracy 0.3 give 0.3 / 1.44 ≈ 0.21, which is
				// compared with TwinEffectValue.
				BallScript.RollEffectType effect = BallScript.RollEffectType.Normal;
				if (currentPlayerInfo.inputThrow.powerValue >= ConstantValues.Input.PowerMaxTolerance && Mathf.Abs (currentPlayerInfo.inputThrow.accuracyValue) <= ConstantValues.Input.SpinMaxTolerance) {
					effect = BallScript.RollEffectType.Wind;
				} else if (Mathf.Abs (currentPlayerInfo.inputThrow.accuracyValue) <= ConstantValues.Input.SpinMaxTolerance) {
					effect = BallScript.RollEffectType.KiraKira;
				} else if (Mathf.Abs (accuracy / (power * power)) >= ConstantValues.Input.TwinEffectValue) {
					effect = BallScript.RollEffectType.TwinTail;
				}

				ballScript.ThrowBall (power, accuracy, direction, effect);
				// The replay is set up at release with the same pins, ball and camera used for the
				// live throw.
				replayScript.Setup (pinsScript, ballScript, gameCamera);
				currentPlayerInfo.state = PlayerInfo.State.Throw;
			}
			break;
		case PlayerInfo.State.Throw:
			// 投球
			if (ballScript.IsReplayArea ()) {
				// Called every frame while the ball is inside the replay area.
				replayScript.MemoryStart ();
			}
			// Scoring waits until the ball has reached the goal and the pins have stopped moving.
			if (ballScript.IsGoaled () && !pinsScript.IsMovedWait ()) {
				// Cleared first because AddPoint may only set it.
				resetPinsRequest = false;
				currentPlayerInfo.score.AddPoint (pinsScript.GetFallCount (), pinsScript.GetFallPinkPinsCount (), pinsScript.GetFallGoldPinsCount (), pinsScript.GetFallFlag (), pinsScript.IsSplit (), ref resetPinsRequest);

				Score.NamedPins fallFlag = currentPlayerInfo.score.GetNamedFallFlag ();

				// These messages fire only on the frame's first throw. A split shows its named
				// pattern if one matches, otherwise "SPLIT". A sleeper is announced even without a
				// split.
				if (currentPlayerInfo.score.IsFirstThrowed () && pinsScript.IsSplit ()) {
					if (fallFlag == Score.NamedPins.None) {
						HelloMessage ("SPLIT");
					} else {
						HelloMessage (fallFlag.ToString ());
					}
				} else if (currentPlayerInfo.score.IsFirstThrowed () && fallFlag == Score.NamedPins.Sleeper) {
					HelloMessage (fallFlag.ToString ());
				}
				if (currentPlayerInfo.score.IsFirstThrowed () && pinsScript.IsNoHead ()) {
					HelloMessage ("NO HEAD");
				}
				// A split left earlier in the frame with all 10 pins now down counts as converted.
				if (currentPlayerInfo.score.IsSplited () && pinsScript.GetFallCount () == 10) {
					if (currentPlayerInfo.score.useReward) {
						GlobalScript.Instance.starReward.counter.count [17]++;
					}
					HelloMessage ("SPLIT MAID");
				}
				// Named-pattern counters count only when all 10 pins are down, for the leave of the
				// ball before this one in the frame (the leave this ball cleared).
				Score.NamedPins madeFlag = currentPlayerInfo.score.GetNamedFallFlag (currentPlayerInfo.score.currentFrame, currentPlayerInfo.score.framesScore [currentPlayerInfo.score.currentFrame].GetThrowCount () - 2);
				if (madeFlag != Score.NamedPins.None && pinsScript.GetFallCount () == 10) {
					if (currentPlayerInfo.score.useReward) {
						switch (madeFlag) {
						case Score.NamedPins.BabySplit:
							GlobalScript.Instance.starReward.counter.count [18]++;
							break;
						case Score.NamedPins.Sleeper:
							GlobalScript.Instance.starReward.counter.count [19]++;
							break;
						case Score.NamedPins.DimeStore:
							GlobalScript.Instance.starReward.counter.count [20]++;
							break;
						case Score.NamedPins.ChristmasTree:
							GlobalScript.Instance.starReward.counter.count [21]++;
							break;
						case Score.NamedPins.BigFour:
							GlobalScript.Instance.starReward.counter.count [22]++;
							break;
						case Score.NamedPins.Cincinnati:
							GlobalScript.Instance.starReward.counter.count [23]++;
							break;
						case Score.NamedPins.BigFive:
							GlobalScript.Instance.starReward.counter.count [24]++;
							break;
						case Score.NamedPins.Lily:
							GlobalScript.Instance.starReward.counter.count [25]++;
							break;
						case Score.NamedPins.GrandmasTeeth:
							GlobalScript.Instance.starReward.counter.count [26]++;
							break;
						case Score.NamedPins.Trapezoid:
							GlobalScript.Instance.starReward.counter.count [27]++;
							break;
						case Score.NamedPins.SnakeEye:
							GlobalScript.Instance.starReward.counter.count [28]++;
							break;
						}
					}
				}
				if (ballScript.IsGutter ()) {
					HelloMessage ("GUTTER");
				}
				if (pinsScript.GetFallGoldPinsCount () != 0) {
					HelloMessage ("GOLD PIN");
				}
				// Reward goals are checked and the UI refreshed only after every counter for this
				// throw has been updated.
				GlobalScript.Instance.starReward.Check ();
				GameMatchUI.CurrentUpdates ();

				// A replay plays only if the ball did not fail to reach the goal and replays are
				// enabled. throwedTime is then preset to the full wait, so ThrowEnd proceeds as
				// soon as the replay ends.
				if (ballScript.failedGoal == false && GlobalScript.Instance.IsReplay) {
					currentPlayerInfo.state = PlayerInfo.State.Replay;
					throwedTime = ConstantValues.Match.ThrowedWaitTime;
					replayScript.ReplayStart ();
				} else {
					currentPlayerInfo.state = PlayerInfo.State.ThrowEnd;
					// If the score reports IsThrowed, the timer starts at 0 and waits the full
					// ThrowedWaitTime. Otherwise it is preset so that ThrowEnd proceeds at once.
					if (currentPlayerInfo.score.IsThrowed ()) {
						throwedTime = 0.0f;
					} else {
						throwedTime = ConstantValues.Match.ThrowedWaitTime;
					}
					replayScript.MemoryStop ();
				}
				replayTime = 0.0f;
			}
			break;
		case PlayerInfo.State.Replay:
			replayScript.Update ();
			replayTime += Time.deltaTime;
			// The replay ends on a touch or after ReplayAutoSkipTime.
			if (screenTouch || replayTime >= ConstantValues.Match.ReplayAutoSkipTime) {
				currentPlayerInfo.state = PlayerInfo.State.ThrowEnd;
			}
			break;
		case PlayerInfo.State.ThrowEnd:
			// 倒れた？
			throwedTime += Time.deltaTime;
			if (throwedTime >= ConstantValues.Match.ThrowedWaitTime) {
				replayScript.ReplayResume ();
				// A reaction plays only outside missions and only when ReactionStart accepts the
				// frame's throwed flag and the fallen-pin count.
				if (missionInfo == null && playerScript.ReactionStart (currentPlayerInfo.score.framesScore [currentPlayerInfo.score.currentFrame].throwed, pinsScript.GetFallCount ())) {
					currentPlayerInfo.state = PlayerInfo.State.ThrowReaction;
				} else {
					currentPlayerInfo.state = PlayerInfo.State.ThrowReactionEnd;
				}
				reactionTime = 0.0f;
				// MissionCheck runs after the reaction state is chosen, so a true result overrides
				// it with GameOver. The pins are still reset below.
				if (MissionCheck (currentPlayerInfo.score)) {
					FinishGame ();
					currentPlayerInfo.state = PlayerInfo.State.GameOver;
				}
				if (resetPinsRequest) {
					pinsScript.ResetPins (true, 0, currentPlayerInfo.score.currentPinkPins);
				} else {
					pinsScript.ResetPins (false, 0, 0);
				}
			}
			break;
		case PlayerInfo.State.ThrowReaction:
			reactionTime += Time.deltaTime;
			// The reaction ends on a touch or after ReactionAutoSkipTime, and ReactionEnd is
			// called once on the way out.
			if (screenTouch || reactionTime >= ConstantValues.Match.ReactionAutoSkipTime) {
				currentPlayerInfo.state = PlayerInfo.State.ThrowReactionEnd;
				playerScript.ReactionEnd ();
			}
			break;
		case PlayerInfo.State.ThrowReactionEnd:
			// リアクション演技終了
			currentPlayerInfo.inputThrow.Reset ();
			// Next advances the score. If the frame has ended the player finishes; otherwise the
			// next ball of the same frame starts, with ball and player reset and the pins as
			// ThrowEnd left them.
			currentPlayerInfo.score.Next ();
			if (currentPlayerInfo.score.IsFrameEnd ()) {
				currentPlayerInfo.state = PlayerInfo.State.Finish;

			} else {
				ballScript.Reset ();
				playerScript.Reset ();
				if (currentPlayerInfo.autoControl) {
					currentPlayerInfo.state = PlayerInfo.State.AutoThrow;
				} else {
					guideObject.SetActive (true);
					currentPlayerInfo.state = PlayerInfo.State.InputThrow;
					if (scoreBoardControler != null) {
						scoreBoardControler.ReverseScoreBoard ();
					}
				}
				if (guideObject != null) {
					guideObject.transform.rotation = Quaternion.identity;
				}
			}

			break;
		case PlayerInfo.State.Finish:
			// プレイヤー終了
			if (currentPlayerInfo.score.endScore) {
				bool dutchMan = true;
				// A dutchman counts only for a 10-frame game whose score reports IsDutchManGame.
				if (currentPlayerInfo.score.frameNumber != ConstantValues.MaxFrameNumber) {
					dutchMan = false;
				} else {
					dutchMan = currentPlayerInfo.score.IsDutchManGame ();
				}
				if (dutchMan && currentPlayerInfo.score.useReward) {
					GlobalScript.Instance.starReward.counter.count [29]++;
				}
			}
			// Hides this player's objects and returns their state to Wait, so their next turn
			// starts with setup.
			currentPlayerInfo.ballObject.SetActive (false);
			currentPlayerInfo.playerObject.SetActive (false);
			currentPlayerInfo.state = PlayerInfo.State.Wait;
			currentPlayerIndex++;
			// After the last player the index wraps to 0. The game ends when the first player's
			// score reports endScore, so it is checked only when a full round is complete.
			if (currentPlayerIndex >= playerNumber) {
				currentPlayerIndex = 0;
				PlayerInfo firstPlayerInfo = playersInfo [currentPlayerIndex] as PlayerInfo;
				if (firstPlayerInfo.score.endScore) {
					FinishGame ();
					currentPlayerInfo.state = PlayerInfo.State.GameOver;
				}
			}
			break;
		case PlayerInfo.State.GameOver:
			// ゲーム終了
			break;
		}

		// The cameras receive the state after this frame's transitions, not before.
		if (gameCamera != null) {
			gameCamera.SetState (currentPlayerInfo.state, currentPlayerInfo.inputThrow.state, playerScript.transform.localPosition.x);
			gameCamera.SetBall (currentPlayerInfo.ballObject);
		}
		if (camerasObject != null) {
			CamerasScript camerasScript = camerasObject.GetComponent<CamerasScript> ();
			if (camerasScript != null) {
				Vector3 playerPosition = new Vector3 (playerScript.transform.localPosition.x, 0.0f, 0.0f);
				// The depth is taken from the Skl_waist bone under Skl_root, while x comes from
				// the player's root position.
				playerPosition.z = (playerScript.transform.Find ("Skl_root").Find ("Skl_waist").localToWorldMatrix * (Vector4)playerScript.transform.Find ("Skl_root").Find ("Skl_waist").localPosition).z;
				camerasScript.SetState (currentPlayerInfo.state, playerPosition);
			}
		}
	}

	/// <summary>
	/// Builds the player list in two passes. The first creates every PlayerInfo from the match
	/// settings; the second sets the frame count and attaches the scene objects.
	/// </summary>
	private void CreateGame (MatchInfo matchInfo)
	{
		bool isMission = (GlobalScript.Instance.matchInfo.missionInfo != null);

		playerNumber = matchInfo.playerNumber;
		currentPlayerIndex = 0;

		playersInfo.Clear ();
		for (int i = 0; i < playerNumber; i++) {
			PlayerInfo playerInfo = new PlayerInfo ();
			// The MatchInfo arrays are indexed by player and sized to MaxPlayerNumber, so
			// playerNumber must not exceed that size.
			playerInfo.autoControl = matchInfo.playerAI [i];

			// Rewards are off for every player in a mission and for AI players otherwise.
			if (isMission) {
				playerInfo.score.useReward = false;
			} else {
				playerInfo.score.useReward = !playerInfo.autoControl;
			}
			playerInfo.angerFlag = matchInfo.playerAnger [i];
			// Only player 0 is not flagged as an enemy.
			playerInfo.enemyFlag = (i == 0) ? false : true;
			// Ball texture and mass come from the personal character entry if it is unlocked,
			// otherwise from the default character list.
			if (GlobalScript.Instance.personalInfo.charactorsInfo [matchInfo.playersCharactorIndex [i]].unlock == true) {
				playerInfo.ballInfo.textureName = GlobalScript.Instance.personalInfo.charactorsInfo [matchInfo.playersCharactorIndex [i]].ballName;
				playerInfo.ballInfo.massValue = GlobalScript.Instance.personalInfo.charactorsInfo [matchInfo.playersCharactorIndex [i]].ballMass;
			} else {
				playerInfo.ballInfo.textureName = GlobalScript.Instance.defaultCharactorsInfo [matchInfo.playersCharactorIndex [i]].ballName;
				playerInfo.ballInfo.massValue = GlobalScript.Instance.defaultCharactorsInfo [matchInfo.playersCharactorIndex [i]].ballMass;
			}
			playersInfo.Add (playerInfo);
		}

		for (int i = 0; i < playerNumber; i++) {
			PlayerInfo playerInfo = playersInfo [i] as PlayerInfo;
			if (GlobalScript.Instance.matchInfo.missionInfo == null) {
				// A normal game uses MaxFrameNumber frames with the last-frame rule on. A mission
				// uses its own frameNumber and lastFrameEnable.
				playerInfo.score.SetLastFrameNumber (ConstantValues.MaxFrameNumber, true);
			} else {
				playerInfo.score.SetLastFrameNumber (GlobalScript.Instance.matchInfo.missionInfo.frameNumber, GlobalScript.Instance.matchInfo.missionInfo.lastFrameEnable);
			}

			// An existing Players/PlayerN object is reused if one exists; otherwise one is
			// instantiated from the prefab and placed under Players.
			GameObject playerObject = GameObject.Find ("Players/Player" + i);
			if (playerObject == null) {
				playerObject = Instantiate (playerPrefab);
				playerObject.name = "Player" + i;

				GameObject playersObject = GameObject.Find ("Players");
				playerObject.transform.parent = playersObject.transform;
			}
			playerInfo.SetPlayer (playerObject);
			// Each player gets a fresh ball instance, and an InputThrowScript is added to the
			// player object.
			playerInfo.SetBall (Instantiate (ballPrefab));
			playerInfo.SetInputThrow (playerObject.AddComponent<InputThrowScript> ());
		}
	}

	/// <summary>
	/// Forwards the text to GameMatchUI. If the UI is missing, the message is silently dropped.
	/// </summary>
	private void HelloMessage (string text)
	{
		GameMatchUI gameMatchUI = null;
		if (gameMatchUIObject != null) {
			gameMatchUI = gameMatchUIObject.GetComponent<GameMatchUI> ();
		}
		if (gameMatchUI != null) {
			gameMatchUI.HelloMessage (text);
		}
	}

	/// <summary>
	/// Toggles only direct children; the parent itself stays active. A null parent is ignored.
	/// </summary>
	private void SetChildActive (GameObject parentObject, bool flag)
	{
		if (parentObject == null) {
			return;
		}
		foreach (Transform child in parentObject.transform) {
			child.gameObject.SetActive (flag);
		}
	}

	private void FinishGame ()
	{
		// resultScores follows playersInfo order. A slot stays null for any entry that is not a
		// PlayerInfo.
		GlobalScript.Instance.matchInfo.resultScores = new Score[playersInfo.Count];
		for (int i = 0; i < playersInfo.Count; i++) {
			GlobalScript.Instance.matchInfo.resultScores [i] = null;
			PlayerInfo playerInfo = playersInfo [i] as PlayerInfo;
			if (playerInfo == null) {
				continue;
			}
			GlobalScript.Instance.matchInfo.resultScores [i] = playerInfo.score;
		}

		// The tree is looked up by TransferObjectTreeName and, if absent, created under
		// TransferObjectName.
		GameObject transferObjects = GameObject.Find (ConstantValues.TransferObjectTreeName);
		if (transferObjects == null) {
			transferObjects = new GameObject (ConstantValues.TransferObjectName);
		}

		GameObject playersObject = GameObject.Find ("Players");
		if (transferObjects != null && playersObject != null) {
			playersObject.transform.parent = transferObjects.transform;
			// Every child under Players is deactivated except the last one, and each child's
			// InputThrowScript is removed.
			for (int i = 0; i < playersObject.transform.childCount; i++) {
				GameObject playerObject = playersObject.transform.GetChild (i).gameObject;
				if (playerObject == null) {
					continue;
				}
				if (i != playersObject.transform.childCount - 1) {
					playerObject.SetActive (false);
				} else {
					playerObject.SetActive (true);
				}
				
				InputThrowScript inputThrowScript = playerObject.GetComponent<InputThrowScript> ();
				if (inputThrowScript != null) {
					Destroy (inputThrowScript);
				}
			}
		}

		// Iterates backwards and destroys children named "ball(Clone)".
		for (int i = playersObject.transform.childCount - 1; i >= 0; i--) {
			if (playersObject.transform.GetChild (i).name == "ball(Clone)") {
				Destroy (playersObject.transform.GetChild (i).gameObject);
			}
		}

		GameObject stageObject = GameObject.Find ("Stage");
		if (transferObjects != null && playersObject != null) {
			stageObject.transform.parent = transferObjects.transform;
		}
		// Keeps the transferred players and stage alive across the scene load that Update
		// triggers.
		DontDestroyOnLoad (transferObjects);

		if (SceneFlow.GetGlobalObjects () != null) {
			// A 0.4-second fade starts. Update's gotoMenu branch switches scene once this fade has
			// finished.
			SceneFlow.GetGlobalObjects ().StartFade (false, 0.4f);
		}

		GlobalScript.Instance.matchInfo.gotoMenu = MatchInfo.GotoMenu.ResultMenu;
		// GameOver makes Update return before any player logic runs.
		gameState = GameState.GameOver;
	}

	/// <summary>
	/// Returns true when the mission run should end, whether cleared or failed, and false to keep
	/// playing. Outside a mission it always returns false. On success it also sets
	/// missionInfo.cleared.
	/// </summary>
	private bool MissionCheck (Score score)
	{
		MissionInfo missionInfo = GlobalScript.Instance.matchInfo.missionInfo;
		PinsScript pinsScript = pinsObject.GetComponent<PinsScript> ();
		if (missionInfo == null || pinsScript == null) {
			return false;
		}

		bool cleared = false;

		// With falledClear and a clearCheckID of -1, the fallen counts of the current frame are
		// summed, and any total of 10 or more clears the mission.
		if (missionInfo.falledClear && missionInfo.clearCheckID == -1) {
			// すべてのピンが倒れたら、倒れた回数に関係なくミッションクリア
			int total = 0;
			foreach (int v in score.framesScore[score.currentFrame].fall) {
				total += v;
			}
			if (total >= 10) {
				GlobalScript.Instance.matchInfo.missionInfo.cleared = true;
				cleared = true;
			}
		} else {
			// firstFall starts as the frame's first-ball count and is reused as a running sum in
			// cases 2 and 5.
			int firstFall = score.framesScore [score.currentFrame].fall [0];
			int checkID = missionInfo.clearCheckID;
			switch (checkID) {
			case 1:
				// ストライク
				if (firstFall != 10) {
					// ストライクしなかった
					return true;
				}
				if (score.currentFrame == missionInfo.frameNumber - 1) {
					// ストライクして、最後のフレーム
					GlobalScript.Instance.matchInfo.missionInfo.cleared = true;
					cleared = true;
				}
				break;
			case 2:
				// スペア（ストライクなし）
				if (firstFall == 10) {
					// ストライクしたら終了
					return true;
				}
				if (!score.framesScore [score.currentFrame].throwed) {
					// 投げてない場合は終了
					return false;
				}
				firstFall += score.framesScore [score.currentFrame].fall [1];
				if (firstFall != 10) {
					// 1投目と2投目の合計がストライクではない
					return true;
				}
				if (score.currentFrame == missionInfo.frameNumber - 1) {
					// スペアをして、最後のフレーム
					GlobalScript.Instance.matchInfo.missionInfo.cleared = true;
					cleared = true;
				}
				break;
			case 3:
				// 指定のピンを倒してクリア
				for (int i = 0; i < 10; i++) {
					// clearPins is a bitmask where bit i stands for pin i. A mask of 5 means pins
					// 0 and 2 must fall and every other pin must stay up.
					if ((missionInfo.clearPins & (1 << i)) == 0) {
						// 指定外
						if (pinsScript.IsFallPin (i) == true) {
							// 指定外で倒れたらゲームオーバー
							return true;
						}
					} else {
						// 指定
						if (pinsScript.IsFallPin (i) == false) {
							// 指定で倒れなかったらゲームオーバー
							return true;
						}
					}
				}
				GlobalScript.Instance.matchInfo.missionInfo.cleared = true;
				cleared = true;
				break;
			case 4:
				// 点数をクリアしたらミッションクリア
				if (score.totalPoint >= missionInfo.overPoints) {
					GlobalScript.Instance.matchInfo.missionInfo.cleared = true;
					cleared = true;
				}
				break;
			case 5:
				//ターキー
				if (!score.framesScore [score.currentFrame].final) {
					// 3フレーム目以前
					if (score.currentFrame + 1 < 3) {
						// 3フレーム目以前はスキップ
						break;
					}
					firstFall += score.framesScore [score.currentFrame - 1].fall [0];
					firstFall += score.framesScore [score.currentFrame - 2].fall [0];
				} else {
					// 10フレーム目
					if (pinsScript.GetFallCount () != 10) {
						return true;
					}
					if (score.currentFrame >= 2 && score.framesScore [score.currentFrame].count == 1) {
						// 1球目
						firstFall += score.framesScore [score.currentFrame - 1].fall [0];
						firstFall += score.framesScore [score.currentFrame - 2].fall [0];
					} else if (score.currentFrame >= 1 && score.framesScore [score.currentFrame].count == 2 && !score.framesScore [score.currentFrame].throwed) {
						// 2球目
						firstFall += score.framesScore [score.currentFrame - 1].fall [0];
						firstFall += score.framesScore [score.currentFrame].fall [1];
					} else if (score.framesScore [score.currentFrame].count == 2) {
						// 3球目
						firstFall += score.framesScore [score.currentFrame].fall [1];
						firstFall += score.framesScore [score.currentFrame].fall [2];
					}
				}
				// Three consecutive strikes give 10 + 10 + 10 = 30. The sum comes from the last
				// three first balls, or from the balls of the final frame, depending on its count.
				if (firstFall == 30) {
					GlobalScript.Instance.matchInfo.missionInfo.cleared = true;
					cleared = true;
				} else if (score.framesScore [score.currentFrame].throwed && score.currentFrame == missionInfo.frameNumber - 1) {
					return false;
				}
				break;
			case 6:
				// ゴロ合わせ（"ストライク"、"スペア"、"ストライク - スペア"、"スペア - ストライク"）
				if (!score.framesScore [score.currentFrame].throwed) {
					break;
				}
				if (!score.framesScore [score.currentFrame].final) {
					// 10フレーム目ではない
					if (!score.framesScore [score.currentFrame].IsSpare () && !score.framesScore [score.currentFrame].IsStrike ()) {
						return true;
					}
				} else {
					// 10フレーム目
					int ss = 0;
					int ps = 0;
					if (score.framesScore [score.currentFrame].IsFinalStrike (0)) {
						ss++;
					}
					if (score.framesScore [score.currentFrame].IsFinalStrike (1)) {
						ss++;
					}
					if (score.framesScore [score.currentFrame].IsFinalStrike (2)) {
						ss++;
					}
					if (score.framesScore [score.currentFrame].IsFinalSpare (1)) {
						ps++;
					}
					if (score.framesScore [score.currentFrame].IsFinalSpare (2)) {
						ps++;
					}
					if (ss != 3 && (ss != 1 || ps != 1)) {
						// ストライク3回またはストライクとスペア
						return true;
					}
				}
				if (score.currentFrame == missionInfo.frameNumber - 1) {
					GlobalScript.Instance.matchInfo.missionInfo.cleared = true;
					cleared = true;
				}
				break;
			case 7:
				// ダッチマン（「ストライク」→「スペア」→「3本残し」または「その逆」が初投で発生）
				if (!score.IsNowDutchMan (score.currentFrame)) {
					return true;
				}
				// IsNowDutchMan passes an unfinished frame, so the last frame clears only once thrown.
				if (score.currentFrame == missionInfo.frameNumber - 1 && score.framesScore [score.currentFrame].throwed) {
					GlobalScript.Instance.matchInfo.missionInfo.cleared = true;
					cleared = true;
				}
				break;
			}
		}

		if (cleared == true) {
			if (GlobalScript.Instance.matchInfo.missionInfo.cleared == true) {
				// If AddClearMission returns true, six counter slots are incremented and the
				// reward check is rerun. Progress is saved after any clear.
				if (GlobalScript.Instance.personalInfo.AddClearMission (GlobalScript.Instance.matchInfo.missionInfo.id)) {
					GlobalScript.Instance.starReward.counter.count [7]++;
					GlobalScript.Instance.starReward.counter.count [8]++;
					GlobalScript.Instance.starReward.counter.count [9]++;
					GlobalScript.Instance.starReward.counter.count [10]++;
					GlobalScript.Instance.starReward.counter.count [11]++;
					GlobalScript.Instance.starReward.counter.count [12]++;
					GlobalScript.Instance.starReward.Check ();
				}
				GlobalScript.Instance.Save ();
			}
			return true;
		}

		// A one-frame, one-shot mission ends on any check that did not clear.
		if (missionInfo.oneShotOnly == true && missionInfo.frameNumber == 1) {
			// ゲームオーバー
			return true;
		}

		return false;
	}
}
