/*
 * Drives the camera each frame. First it plays a stage intro clip until a tap fades it out. Then
 * it follows the player state passed in through SetState, either by picking animation clips or,
 * during a throw, by moving the camera itself. In that case it widens the field of view with ball
 * speed while pulling back so the framing at the ball's depth holds. While memory is on, it
 * records the local pose every physics step; Replay plays those samples back by interpolation and
 * ReplayResume restores the saved pose. SetBall must come before the PlayerThrowAnimation and
 * Throw states, since both read the ball.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ゲームカメラ.
/// </summary>
public class GameCameraScript : MonoBehaviour {
	/// <summary>
	/// One recorded camera sample: local pose stamped with Time.fixedTime. Replay interpolates
	/// between two neighbouring samples.
	/// </summary>
	private struct ReplayData {
		public Vector3 position;
		public Quaternion rotation;
		public float time;
	}

	/// <summary>
	/// プレイヤー情報ステータス.
	/// </summary>
	private PlayerInfo.State playerInfoState;

	/// <summary>
	/// 入力ステータス.
	/// </summary>
	private InputThrowScript.State inputState;

	/// <summary>
	/// ボール.
	/// </summary>
	private GameObject ballObject;

	/// <summary>
	/// マイクにふーっと息をかけているか.
	/// </summary>
	private bool puffFlag;

	/// <summary>
	/// How strongly the player is puffing, from 0 to 1.
	/// </summary>
	private float puffValue;

	/// <summary>
	/// Seconds since the microphone was last polled.
	/// </summary>
	private float microphoneCounter;

	/// <summary>
	/// プレイヤーポジション.
	/// </summary>
	private float playerPositionX;

	/// <summary>
	/// 投げる前のポジション.
	/// </summary>
	private Vector3 preThrowPosition;

	/// <summary>
	/// 投げる前の角度.
	/// </summary>
	private Quaternion preThrowRotation;

	/// <summary>
	/// 投げる前の視野角ポジション.
	/// </summary>
	private float preThrowFovPosition;

	/// <summary>
	/// 平均速度.
	/// </summary>
	private Vector3 averageVelocity;

	/// <summary>
	/// 以前の視野角ポジション.
	/// </summary>
    private float preFov;

	/// <summary>
	/// The widest field of view reached in this throw.
	/// </summary>
	private float maxFov;	

	/// <summary>
	/// ステージ導入でステージ名を表示するか.
	/// </summary>
	private bool stageIntroductionFlag;

	/// <summary>
	/// ステージ導入でステージ名をフェードするか.
	/// </summary>
	private bool stageIntroductionFadeFlag;

	/// <summary>
	/// プレイデータを記憶するかのフラグ.
	/// </summary>
	private bool memoryFlag;

	/// <summary>
	/// リプレイのデータ.
	/// </summary>
	private ArrayList replayDatas = new ArrayList();

	/// <summary>
	/// リプレイ中の状態.
	/// </summary>
	private bool replayFlag;

	/// <summary>
	/// リプレイで使う前に保存してとっていたデータを格納する.
	/// </summary>
	int replayPreIndex;

	/// <summary>
	/// リプレイの再開で使うデータ.
	/// </summary>
	ReplayData resumeReplayData;
	/// <summary>
	/// 初期化.
	/// </summary>
	private void Start () {
		// The puff level starts at zero, and the intro is pending but not yet fading.
		puffFlag = false;
		puffValue = 0.0f;
		microphoneCounter = 0.0f;

		playerInfoState = PlayerInfo.State.Wait;
		inputState = InputThrowScript.State.Wait;

		stageIntroductionFlag = true;
		stageIntroductionFadeFlag = false;

		// Fades the scene in when the shared global objects exist; every such use in the file
		// checks for null first.
		if (SceneFlow.GetGlobalObjects () != null) {
			SceneFlow.GetGlobalObjects().StartFade (true, 0.4f);
		}
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	private void Update () {
		GlobalObjects globalObjects = SceneFlow.GetGlobalObjects ();

		// 汎用メッセージ表示中
		if (globalObjects != null && globalObjects.CurrentMesage != GlobalObjects.MessageType.None) {
			// While a shared message is shown the whole update is skipped, so puff values and
			// camera clips stay frozen.
			return;
		}

		// リプレイ中
		if (replayFlag) {
			// During replay, Replay() sets the transform, so Update must not overwrite it.
			return;
		}


		if (stageIntroductionFlag) {
			// 導入演出
			string animationName = "StageIntroduction";
			// The clip name carries a two-digit, 1-based stage number, e.g. stageIndex 0 gives
			// "StageIntroduction01".
			animationName += (GlobalScript.Instance.matchInfo.stageIndex + 1).ToString ("00");

			// Once the wait clip is playing, the intro is over. The flag is cleared and the normal
			// state handling runs in this same frame.
			if (GetComponent<Animation> ().IsPlaying ("ThrowWaitStartCamera")) {
				// ステージによって導入演出が変わるので
				// 待機演出が始まっていたらフラグを切る
				stageIntroductionFlag = false;
			} else {
				// 最初は導入演出を再生する
				if (!GetComponent<Animation> ().IsPlaying (animationName)) {
					// The intro clip is started whenever it is not playing, so it restarts after
					// it ends until the fade path switches to the wait clip.
					GetComponent<Animation> ().Play (animationName, PlayMode.StopAll);
				} else {
					// 導入演出が終了したら待機演出
					if (stageIntroductionFadeFlag && (SceneFlow.GetGlobalObjects() == null || SceneFlow.GetGlobalObjects().IsFadeFinish())) {
						GetComponent<Animation> ().Play ("ThrowWaitStartCamera", PlayMode.StopAll);
						
						if (SceneFlow.GetGlobalObjects () != null) {
							SceneFlow.GetGlobalObjects().StartFade (true, 0.4f);
						}
					} else {
						// タッチしたらステージ演出を抜ける
						if(Input.GetButtonDown ("Fire1") || GlobalScript.IsAndroidBackKey()) {
							GameObject gameMatchUIObject = GameObject.Find("GameMatchUI");

							// UIボタンにヒットしていたらハネする
							if (!ButtonSuport.IsTouchHit(gameMatchUIObject) && !CamerasScript.IsFindTouchHit()) {
								IntroductionEnd();
							}
						}
					}
				}
				// The return keeps the state handling below from moving the camera during the
				// intro.
				return;
			}
		}

		// プレイヤーの投げる準備状態中
		if (inputState == InputThrowScript.State.Position) {
			// The microphone is only polled while the player is positioning the throw.
			microphoneCounter += Time.deltaTime;

			// フーの判定
			if (microphoneCounter > ConstantValues.Camera.MicrophoneTime) {
				microphoneCounter = 0.0f;
				if (SceneFlow.GetGlobalObjects () != null) {
					puffFlag = SceneFlow.GetGlobalObjects().GetPuffMicrophone ();
				}
			}

			if (puffFlag) {
				// The level rises at 2 per second and falls at 1 per second. Puffing from 0
				// reaches 1 after 0.5 s; released from 1, it takes 1 s to reach 0.
				puffValue += 2.0f * Time.deltaTime;
			} else {
				puffValue -= Time.deltaTime;
			}
			puffValue = Mathf.Clamp01 (puffValue);
		} else {
			// Outside positioning, the puff is treated as stopped and the level decays.
			puffFlag = false;
			puffValue -= Time.deltaTime;
			puffValue = Mathf.Clamp01 (puffValue);
		}

		// 移動＆ガウスリセット
		transform.parent.localPosition = new Vector3 (transform.parent.localPosition.x, 0.0f, 0.0f);

		// プレイヤーの状態
		switch(playerInfoState) {
		// Wait restarts the start clip and queues the looping wait clip once nothing is playing.
		case PlayerInfo.State.Wait:
			if(!GetComponent<Animation> ().IsPlaying ("ThrowWaitStartCamera")) {
				transform.parent.localPosition = new Vector3 (0.0f, 0.0f,transform.parent.localPosition.z);
				GetComponent<Animation>().Play("ThrowWaitStartCamera", PlayMode.StopAll);
				GetComponent<Animation>().PlayQueued("ThrowWaitCamera");
			}
			break;
		case PlayerInfo.State.AutoThrow:
			if(!GetComponent<Animation> ().IsPlaying ("ThrowWaitStartCamera") && !GetComponent<Animation> ().IsPlaying ("ThrowWaitCamera")) {
				transform.parent.localPosition = new Vector3 (0.0f, 0.0f,transform.parent.localPosition.z);
				GetComponent<Animation>().Play("ThrowWaitStartCamera", PlayMode.StopAll);
				GetComponent<Animation>().PlayQueued("ThrowWaitCamera");
			}
			break;
		case PlayerInfo.State.InputThrow:
			// With no puff left, the camera returns from the reaction clip or resumes the wait
			// loop. While puffing it plays LustsCamera, and while the puff is fading it plays
			// LustsEndCamera.
			if(puffValue <= 0.0f) {
				if(GetComponent<Animation> ().IsPlaying ("ReactionCamera")) {
					transform.parent.localPosition = new Vector3 (0.0f, 0.0f,transform.parent.localPosition.z);
					GetComponent<Animation>().Play("ThrowWaitStartCamera");
				}
				else if(!GetComponent<Animation> ().IsPlaying ("ThrowWaitStartCamera") && !GetComponent<Animation> ().IsPlaying ("ThrowWaitCamera")) {
					transform.parent.localPosition = new Vector3 (0.0f, 0.0f,transform.parent.localPosition.z);
					GetComponent<Animation>().PlayQueued("ThrowWaitCamera");
				}
			} else {
				if(puffFlag) {
					if(!GetComponent<Animation> ().IsPlaying ("LustsCamera")) {
						GetComponent<Animation>().Play("LustsCamera", PlayMode.StopAll);
					}
				} else {
					if(!GetComponent<Animation> ().IsPlaying ("LustsEndCamera")) {
						GetComponent<Animation>().Play("LustsEndCamera", PlayMode.StopAll);
					}
				}
			}
			break;
		case PlayerInfo.State.Input2Throw:
			if(!GetComponent<Animation> ().IsPlaying ("GaugeCamera")) {
				GetComponent<Animation>().CrossFade("GaugeCamera", ConstantValues.Camera.GaugeFadeTime);
			}
			
			// The parent moves 13% of the remaining gap per frame toward the player's x, offset by
			// playerBallPosX, so the easing speed depends on frame rate.
			transform.parent.localPosition = Vector3.Lerp(transform.parent.localPosition, new Vector3(playerPositionX - ConstantValues.Player.playerBallPosX, 0.0f, transform.parent.localPosition.z),0.13f);
			break;
		case PlayerInfo.State.PlayerThrowAnimation:
			if(!GetComponent<Animation> ().IsPlaying ("ThrowingCamera")) {
				GetComponent<Animation>().CrossFade("ThrowingCamera", ConstantValues.Camera.ThrowingFadeTime);
			}

			// Each frame in this state snapshots pose and field of view, so Throw starts from the
			// last pre-throw frame.
			averageVelocity = Vector3.zero;
			preThrowPosition = transform.localPosition;
			preThrowRotation = transform.localRotation;
			// This is half the vertical view extent at the ball's depth, since fieldOfView is
			// vertical. E.g. at 60° and 10 units away, tan 30° ≈ 0.577 gives 5.77.
			preThrowFovPosition = Mathf.Tan (GetComponent<Camera>().fieldOfView * 0.5f * Mathf.Deg2Rad) * (ballObject.transform.localPosition.z - transform.localPosition.z);
			transform.parent.localPosition = Vector3.Lerp(transform.parent.localPosition, new Vector3(playerPositionX - ConstantValues.Player.playerBallPosX, 0.0f, transform.parent.localPosition.z),0.13f);
			preFov = GetComponent<Camera> ().fieldOfView;
			maxFov = preFov;
			break;
		case PlayerInfo.State.Throw:
			// The clip is stopped so the script alone controls the transform.
			if(GetComponent<Animation> ().isPlaying) {
				GetComponent<Animation>().Stop();
			}

			// The ball travels toward -z. Under 5.5 the target is BaseFOV, under 9.3 it is 54.5,
			// and otherwise MaxFOV. Max keeps the target from shrinking if the ball slows.
			if (-ballObject.GetComponent<Rigidbody> ().velocity.z < 5.5f) {
				maxFov = Mathf.Max (maxFov, ConstantValues.Camera.BaseFOV);
			} else if(-ballObject.GetComponent<Rigidbody> ().velocity.z < 9.3f) {
				maxFov = Mathf.Max (maxFov, 54.5f);
			} else {
				maxFov = Mathf.Max (maxFov, ConstantValues.Camera.MaxFOV);
			}

			// Each frame the field of view closes 1.2·dt of the gap to maxFov. E.g. preFov 40,
			// maxFov 54.5 and dt 1/60 give 40 + 14.5·0.02 = 40.29.
			GetComponent<Camera> ().fieldOfView = maxFov - preFov;

			GetComponent<Camera>().fieldOfView *= 1.2f * Time.deltaTime;
			GetComponent<Camera>().fieldOfView += preFov;

			preFov =GetComponent<Camera> ().fieldOfView;

			// This distance keeps the pre-throw half-extent visible at the ball's depth: distance
			// = preThrowFovPosition / tan(fov/2), placed behind the ball on z.
			float camZ = preThrowFovPosition / Mathf.Tan (GetComponent<Camera>().fieldOfView * 0.5f * Mathf.Deg2Rad);
			camZ = ballObject.transform.localPosition.z - camZ;

			// Beyond z -17 the camera stops following on z and keeps its current depth.
			if(transform.localPosition.z < -17.0f) {
				camZ = transform.localPosition.z;
			}

			// Only x and y are eased toward (0, 0.4). z is left unscaled, so the camera jumps
			// straight to camZ.
			Vector3 v = new Vector3(0.0f,0.4f, camZ) - preThrowPosition;
			v.x *= 1.2f * Time.deltaTime;
			v.y *= 1.2f * Time.deltaTime;
			preThrowPosition += v;

			if(transform.localPosition.z >= -10.0f) {
				// Each frame this averages the previous value with the latest step, halving older
				// steps, but only while z is at or above -10.
				averageVelocity = (averageVelocity + (preThrowPosition - transform.localPosition)) * 0.5f;
			}

			transform.localPosition = preThrowPosition;

			// Rotation eases 10% per frame toward looking at the point (0, 0.4, -18).
			preThrowRotation = Quaternion.Lerp(preThrowRotation, Quaternion.LookRotation(new Vector3(0.0f,0.4f,-18.0f) - transform.localPosition, transform.up), 0.1f);
			transform.localRotation = preThrowRotation;

			// The parent drifts back to the origin at 2% per frame.
			transform.parent.localPosition = Vector3.Lerp(transform.parent.localPosition, Vector3.zero, 0.02f);
			break;
		case PlayerInfo.State.Replay:
			break;
		case PlayerInfo.State.ThrowReaction:
			if(!GetComponent<Animation> ().IsPlaying ("ReactionCamera")) {
				GetComponent<Animation>().Play("ReactionCamera", PlayMode.StopAll);
			}
			// The parent snaps to the player's x with y and z at zero.
			transform.parent.localPosition = new Vector3(playerPositionX, 0.0f, 0.0f);
			break;
		case PlayerInfo.State.ThrowReactionEnd:
			break;
		case PlayerInfo.State.Finish:
			if(GetComponent<Animation> ().isPlaying) {
				GetComponent<Animation>().Stop();
			}
			break;
		}
	}
	
	/// <summary>
	/// 更新2.
	/// </summary>
	private void FixedUpdate () {
		// リプレイ用のカメラデータ記憶
		if (memoryFlag) {
			// One sample is stored per physics step. Time.fixedTime only grows, and Replay relies
			// on that ascending order.
			ReplayData replayData = new ReplayData();
			replayData.position = transform.localPosition;
			replayData.rotation = transform.localRotation;
			replayData.time = Time.fixedTime;
			
			replayDatas.Add(replayData);
		}
	}

	// ステージ導入のステータスを終了にする
	public void IntroductionEnd() {
		// The fade-out starts only on the first call; later calls just keep the flag set.
		if (!stageIntroductionFadeFlag && SceneFlow.GetGlobalObjects () != null) {
			SceneFlow.GetGlobalObjects().StartFade (false, 0.0f);
		}
		
		stageIntroductionFadeFlag = true;
	}

	/// <summary>
	/// ステージ導入中かどうか.
	/// </summary>
	/// <returns><c>true</c>, if stage introduction was ised, <c>false</c> otherwise.</returns>
	public bool IsStageIntroduction() {
		return stageIntroductionFlag;
	}

	/// <summary>
	/// ステージ導入中がフェード中かどうか.
	/// </summary>
	/// <returns><c>true</c>, if stage introduction fade was ised, <c>false</c> otherwise.</returns>
	public bool IsStageIntroductionFade() {
		return stageIntroductionFadeFlag;
	}

	/// <summary>
	/// 状態をセットする.
	/// </summary>
	/// <param name="state">プレイヤー情報ステータス.</param>
	/// <param name="srcInputState">Src input state.</param>
	/// <param name="srcPlayerPositionX">Src player position x.</param>
	public void SetState(PlayerInfo.State state, InputThrowScript.State srcInputState, float srcPlayerPositionX) {
		// The values are only stored; Update reads them on its next run.
		playerInfoState = state;
		inputState = srcInputState;
		playerPositionX = srcPlayerPositionX;
	}

	/// <summary>
	/// ボールをセットする.
	/// </summary>
	/// <param name="target">ボール.</param>
	public void SetBall(GameObject target) {
		ballObject = target;
	}

	/// <summary>
	/// リプレイ中にするかどうかフラグ.
	/// </summary>
	/// <param name="flag">リプレイ中かどうか.</param>
	public void SetReplayMemory(bool flag) {
		// True starts recording, clears old samples and leaves replay mode. False stops recording,
		// enters replay and saves the current pose for ReplayResume.
		memoryFlag = flag;
		replayFlag = !flag;
		if (flag) {
			replayDatas.Clear();
		} else {
			// 現在のポジションと角度を格納し、後で戻せるようにする
			resumeReplayData.position = transform.localPosition;
			resumeReplayData.rotation = transform.localRotation;
		}
	}

	/// <summary>
	/// リプレイのをストップする.
	/// </summary>
	public void SetReplayMemoryStop() {
		// Only recording stops; replayFlag is unchanged, so Update keeps driving the camera.
		memoryFlag = false;
	}

	/// <summary>
	/// リプレイのの再開.
	/// </summary>
	public void ReplayResume() {
		// リプレイ前の地点に戻す
		transform.localPosition = resumeReplayData.position;
		// Clearing replayFlag lets Update control the camera again.
		transform.localRotation = resumeReplayData.rotation;
		replayFlag = false;
	}

	/// <summary>
	/// リプレイの再生.
	/// </summary>
	/// <param name="replayTime">リプレイの時間.</param>
	public void Replay(float replayTime) {
		// With no samples the camera is left as it is.
		if (replayDatas.Count <= 0) {
			return;
		}

		// リプレイ前の処理で更新した配列をとる。配列がとれなかった場合は0に戻す
		if (replayPreIndex >= replayDatas.Count) {
			replayPreIndex = 0;
		}

		ReplayData preReplayData = (ReplayData)replayDatas [replayPreIndex];

		// 配列の一番最初がずれていても0に戻す
		if (preReplayData.time > replayTime) {
			// Seeking before the cached sample restarts the scan from the first sample.
			replayPreIndex = 0;
		}

		// リプレイ前のデータからべたにリプレイする時間帯まで求める
		for (int i = replayPreIndex; i < replayDatas.Count; i++) {
			ReplayData replayData = (ReplayData)replayDatas [i];

			// 線形リプレイ
			if (replayData.time > replayTime) {
				// E.g. samples at 1.00 and 1.02 with replayTime 1.005 give t = 0.25. Before the
				// first sample both ends are the same sample and t is not finite; Lerp clamps it,
				// so the first pose is shown.
				float t = (replayTime - preReplayData.time) / (replayData.time - preReplayData.time);
				transform.localPosition = Vector3.Lerp (preReplayData.position, replayData.position, t);
				transform.localRotation = Quaternion.Lerp (preReplayData.rotation, replayData.rotation, t);

				// １つ前に行き過ぎていたら戻る時に設定する
				replayPreIndex = Mathf.Max(i - 1, 0);

				return;
			}

			preReplayData = replayData;
		}

		// Past the last sample, the last recorded pose is held.
		preReplayData = (ReplayData)replayDatas [replayDatas.Count - 1];
		transform.localPosition = preReplayData.position;
		transform.localRotation = preReplayData.rotation;
	}
}
