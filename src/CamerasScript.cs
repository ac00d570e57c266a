/*
 * Lays out the game, pins and player cameras each frame from the player state last passed to
 * SetState. In ThrowReaction only the full-screen game camera shows; otherwise the pins camera is
 * also shown as an inset at the lower-left. Update does nothing while any camera is unassigned or
 * a global message is open. IsTouchHit tests a single touch against the active inset cameras, and
 * the static IsFindTouchHit reaches it through the object named Cameras.
 */
using UnityEngine;

public class CamerasScript : MonoBehaviour
{
	/// ゲームカメラ。
	public Camera gameCamera = null;
	/// ピンのカメラ。
	public Camera pinsCamera = null;
	/// プレイヤーカメラ。
	public Camera playerCamera = null;
	
	/// 現在の状態。
	private PlayerInfo.State playerInfoState;
	
	/// 見つけるためのゲームイベントオブジェクト。
	private GameObject gameMatchUIObject;

	// Use this for initialization
	void Start()
	{
		// プレイヤーのカメラを有効にしている親オブジェクトをオフにしておく。
		if (playerCamera != null) {
			// The player camera is hidden by switching off its parent object, so the camera must
			// have a parent transform.
			playerCamera.transform.parent.gameObject.SetActive(false);
		}
		
		// 見つけておく。
		gameMatchUIObject = GameObject.Find("GameMatchUI");
	}
	
	// Update is called once per frame
	void Update ()
	{
		// カメラなければ帰る。
		if (gameCamera == null || pinsCamera == null || playerCamera == null) {
			return;
		}
		
		// メッセージがあるときは帰る。
		GlobalObjects globalObject = SceneFlow.GetGlobalObjects();
		// A missing global object does not block the layout; only an open message does.
		if (globalObject != null && globalObject.CurrentMesage != GlobalObjects.MessageType.None) {
			return;
		}
		
		// ゲームタッチインターフェイスがなければ見つけておく。
		if (gameMatchUIObject == null) {
			gameMatchUIObject = GameObject.Find("GameMatchUI");
		}
		
		// 状態はカメラに影響する。
		if (playerInfoState == PlayerInfo.State.ThrowReaction) {
			// 反応のときはゲームカメラだけ。
			gameCamera.rect = new Rect(0, 0, 1, 1);
			pinsCamera.gameObject.SetActive(false);
			playerCamera.transform.parent.gameObject.SetActive(false);
		}
		else {
			// 普通はピンカメラも使用する。
			float screenRatio = (float)Screen.width / Screen.height;
			gameCamera.rect = new Rect(0, 0, 1, 1);
			// The height is the width times the aspect ratio, so the inset is square in pixels: on
			// 1920x1080 the inset is 0.3 wide and about 0.533 high, and both give 576 pixels.
			pinsCamera.rect = new Rect(0, 0, ConstantValues.Screen.WipeCameraWidth, ConstantValues.Screen.WipeCameraWidth * screenRatio);
			pinsCamera.gameObject.SetActive(true);
			playerCamera.transform.parent.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// タッチしたかどうか。
	/// </summary>
	/// <returns>ヒットしたときはtrue</returns>
	public bool IsTouchHit()
	{
		bool isHit = false;
		
		// 入力の取得。
		Vector3 inputPosition = Vector3.zero;
		// Zero touches or several touches count as no hit.
		if (Input.touchCount == 1) {
			inputPosition = Input.touches[0].position;
		}
		else {
			return isHit;
		}
		
		// ビューポートの座標に変換。
		inputPosition.x *= 1.0f / Screen.width;
		inputPosition.y *= 1.0f / Screen.height;
		
		// ピンずカメラ。
		if (pinsCamera != null && pinsCamera.gameObject.activeInHierarchy) {
			// Edges count as inside, and a hit on either inset makes the result true.
			if (pinsCamera.rect.x <= inputPosition.x) {
				if (inputPosition.x <= (pinsCamera.rect.x + pinsCamera.rect.width)) {
					if (pinsCamera.rect.y <= inputPosition.y) {
						if (inputPosition.y <= (pinsCamera.rect.y + pinsCamera.rect.height)) {
							isHit = true;
						}
					}
				}
			}
		}
		
		// プレイヤーカメラ。
		if (playerCamera != null && playerCamera.gameObject.activeInHierarchy) {
			if (playerCamera.rect.x <= inputPosition.x) {
				if (inputPosition.x <= (playerCamera.rect.x + playerCamera.rect.width)) {
					if (playerCamera.rect.y <= inputPosition.y) {
						if (inputPosition.y <= (playerCamera.rect.y + playerCamera.rect.height)) {
							isHit = true;
						}
					}
				}
			}
		}
		
		return isHit;
	}

	/// <summary>
	/// カメライベントコンポーネントを見つけてタッチしたかどうかを取得する.
	/// </summary>
	/// <returns>ヒットしたときはtrue</returns>
	public static bool IsFindTouchHit()
	{
		// The object is looked up by name on every call, and a missing object or component yields
		// false.
		GameObject camerasObj = GameObject.Find("Cameras");
		if (camerasObj == null) {
			return false;
		}

		CamerasScript script = camerasObj.GetComponent<CamerasScript>();
		if (script == null) {
			return false;
		}

		return script.IsTouchHit();
	}
	
	/// <summary>
	/// 状態。
	/// </summary>
	/// <param name="state">PlayerInfoの状態.</param>
	/// <param name="srcPlayerPosition">プレイヤーのワールド座標。</param>
	public void SetState(PlayerInfo.State state, Vector3 srcPlayerPosition)
	{
		// The state is only stored here, and the camera layout changes on the next Update.
		playerInfoState = state;
	}
}
